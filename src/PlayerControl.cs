/*
 * Drives the player character. While the game runs, each frame it moves the player toward the held
 * pointer or first touch, swaps the character sprite between attack and defense frames, and scales
 * the player by the knife count held by the CenterPos child. Two camera zoom coroutines stop each
 * other when one starts. Trigger contacts absorb attacking knives into the CenterPos group or
 * apply props, and timed effects are handed to DelayToInvoke with a restore callback. Init must
 * run before anything else, because it reads the saved role, color and weapon indices from
 * PlayerPrefs and caches children by their index. Once IsDead is set, IsDie hides the player and
 * disables this component.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class PlayerControl : MonoBehaviour {
    private Camera mainCamera;
    public CenterPos center;
    public bool IsDead;

    /// <summary>
    /// Cached in Init but not read anywhere in this class.
    /// </summary>
    private Rigidbody2D rigidbody;

    private MyScriptsSaveData data;
    public SpriteRenderer renderer;
    public int roleNum;
    public int colorNum;
    public int armsNum;

    /// <summary>
    /// Camera zoom added per held knife, used by both CameraUp and CameraDown.
    /// </summary>
    private float CameraRadius = 0.05f;
    private float speed = 5f;
    /// <summary>
    /// True between press and release, so PlayerMoveTouch keeps dragging even when a UI object is
    /// selected.
    /// </summary>
    private bool isMove;

    private Vector3 m_MouseWorldPos;


    public GameObject players;

    public bool gameAni = true;

    private GameObject absorbGame;
    private GameObject protectGame;
    private GameObject speedGame;
    public bool powerful;
    private void Start() {

        Init();
    }

    private void Update() {
        // Movement, animation and scaling run only while the game is not over and the player is
        // alive.
        if (!GameManager.instance.IsGameOver&&!IsDead) {
            AinJudge();
            PlayersMagnify();
            PlayerGameAni();
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
                //触摸
                PlayerMoveTouch();
            }
            else {
                
                //鼠标
                PlayerMoveMouse();
            }
        }
        // IsDie runs while IsDead is set, but it disables this component, so Update stops after
        // the first call.
        if (IsDead) {
                IsDie();
            }
    

    
    }

    private void Init() {
        // These indices select entries in data.Roles, roleColors and data.kinfes, so they must be
        // in range for the saved data.
        roleNum = PlayerPrefs.GetInt("Chars");
        colorNum = PlayerPrefs.GetInt("Colors");
        armsNum = PlayerPrefs.GetInt("Kinfes");
     


        data = MyScriptsSaveData.GetManagerVars();
        renderer = players.GetComponent<SpriteRenderer>();
        mainCamera = Camera.main;
        // Child order is fixed: 0 is the CenterPos, 1 is shown on death, 2 is scaled with the
        // player, and 4, 5 and 6 are the speed, protect and absorb effects.
        center = transform.GetChild(0).GetComponent<CenterPos>();
        rigidbody = GetComponent<Rigidbody2D>();
        center.state = KinfeState.defense;
  
        renderer.sprite = data.Roles[roleNum].roleColors[colorNum].defense;
        center.Name = PlayerPrefs.GetString("Name");
            speedGame = transform.GetChild(4).gameObject;
            protectGame = transform.GetChild(5).gameObject;
            absorbGame= transform.GetChild(6).gameObject;

        // FormerSpeed must run before Powerful, because the speed boost's restore callback resets
        // speed to formerSpeed.
        FormerSpeed();
       Powerful();

    }
    private void PlayersMagnify() {
        // Each knife adds 1% size. For example, 30 knives gives 1.3. From 50 knives on, the value
        // reaches 1.5 and the scale is left at its last value below it.
        scaleNum = center.KinfeNum * 0.01f + 1f;
        // 放大脚下
        if (scaleNum < 1.5f) {
            players.transform.localScale = new Vector3(scaleNum, scaleNum, scaleNum);
            this.transform.GetChild(2).localScale = new Vector3(scaleNum, scaleNum, scaleNum);
            // The speed effect is kept at half the player's scale.
            speedGame.transform.localScale = new Vector3(players.transform.localScale.x / 2, players.transform.localScale.y / 2, players.transform.localScale.z / 2);
        }
    }

    float scaleNum;
    float aniFloat;
    float aniTime;
    public void PlayerGameAni() {
        if (!gameAni) return;
        // Counts frames. Multiplying by the current deltaTime approximates elapsed seconds when
        // the frame rate is steady.
        aniFloat++;
        // aniTime starts at 0, so the first call switches the sprite at once.
        if (aniFloat * Time.deltaTime > aniTime) {
            // 普通UI动画
            if (center.state == KinfeState.attack) {
                // Toggles between the two frames of the current state. If the sprite is neither
                // frame, such as the loser sprite, it falls back to the base frame.
                if (renderer.sprite == data.Roles[roleNum].roleColors[colorNum].attack) {
                    renderer.sprite = data.Roles[roleNum].roleColors[colorNum].attack1;
                }
                else {
                    renderer.sprite = data.Roles[roleNum].roleColors[colorNum].attack;
                }
            }
            if (center.state == KinfeState.defense) {
                if (renderer.sprite == data.Roles[roleNum].roleColors[colorNum].defense) {
                    renderer.sprite = data.Roles[roleNum].roleColors[colorNum].defense1;
                }
                else {
                    renderer.sprite = data.Roles[roleNum].roleColors[colorNum].defense;
                }
            }
            // The int overload returns 2 to 9, so the next switch comes after 0.2 to 0.9 seconds.
            aniTime = UnityEngine.Random.Range(2, 10);
            aniTime = aniTime * 0.1f;
            aniFloat = 0;
        }
    }
    /// <summary>
    /// 角色初始化速度
    /// </summary>
    private void FormerSpeed() {
        // Roles 1 and 2 give 5 × 1.05 = 5.25, role 3 gives 5.5, and any other role keeps 5.
        switch (roleNum) {
            case 1:
                speed *= 1.05f;
                // formerSpeed stores the base speed, which the speed boosts restore when they end.
                formerSpeed = speed;
                break;
            case 2:
                speed *= 1.05f;
                formerSpeed = speed;
                break;
            case 3:
                speed *= 1.1f;
                formerSpeed = speed;
                break;
            default:
                speed = 5f;
                formerSpeed = speed;
                break;
        }
        // The camera follower moves at the same speed as the player.
        FindObjectOfType<CameraFlower>().cameraSpeed = speed;
    }
    /// <summary>
    /// 死亡后
    /// </summary>
    private void IsDie() {
        // Hides every child, then shows only child 1. The CenterPos is child 0, and its own
        // children are also hidden.
        for (int i = 0; i < transform.childCount; i++) {
            transform.GetChild(i).gameObject.SetActive(false);
        }
        transform.GetChild(1).gameObject.SetActive(true);
        center.gameObject.SetActive(false);
        for (int i = 0; i < center.transform.childCount; i++) {
            center.transform.GetChild(i).gameObject.SetActive(false);
        }
        transform.GetComponent<SpriteRenderer>().enabled = false;
        transform.GetComponent<CircleCollider2D>().enabled = false;
        // Disabling this component stops further Update calls, including the repeated call to
        // IsDie.
        transform.GetComponent<PlayerControl>().enabled = false;
    }
    /// <summary>
    /// 玩家控制鼠标
    /// </summary>
    Vector3 MouseDisance = new Vector3();
    Vector3 mouseDown;
    private void PlayerMoveMouse() {
        
        // Input is ignored while a UI object is selected.
        if (EventSystem.current.currentSelectedGameObject != null) {
            return;
        }
        if (Input.GetMouseButtonDown(0)) {
            // Started by name so that CameraDown can stop it with StopCoroutine(string).
            StartCoroutine("CameraUp");
            // This offset keeps the player at its distance from the pointer rather than jumping to
            // it. For example, pressing 2 units left of the player moves it toward a point 2 units
            // right of the pointer.
            MouseDisance = this.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0f));
            mouseDown = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0f));
            if (this.transform.GetChild(0).GetComponent<CenterPos>() != null) {
                center.state = KinfeState.attack;
                renderer.sprite = data.Roles[roleNum].roleColors[colorNum].attack;
                isMove = true;
                center.isCenterRig = false;//关闭中心刚体，位置自己控制，改为从左至右
            }
        }
        if (Input.GetMouseButton(0)) {
            m_MouseWorldPos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0f));
            // Inside 0.2 world units of the press point the pointer counts as a tap, and the
            // player does not move.
            if (Vector3.Distance(mouseDown, m_MouseWorldPos) < 0.2f) {
                return;
            }
            // Moves at most speed × deltaTime per frame, so a speed boost makes the player follow
            // faster.
            this.transform.position = Vector3.MoveTowards(transform.position, m_MouseWorldPos + MouseDisance, speed * Time.deltaTime);//位移
            m_MouseWorldPos.z = 1;
        }
        if (Input.GetMouseButtonUp(0)) {
            StartCoroutine("CameraDown");
            if (this.transform.GetChild(0).GetComponent<CenterPos>() != null) {
                center.state = KinfeState.defense;
                renderer.sprite = data.Roles[roleNum].roleColors[colorNum].defense;
                isMove = false;
            }
        }
    }
    float HigtNum = 1;
    /// <summary>
    /// 玩家控制触摸
    /// </summary>
    private void PlayerMoveTouch() {
        // Unlike the mouse path, a drag that is already in progress continues even when a UI
        // object is selected.
        if (EventSystem.current.currentSelectedGameObject != null && !isMove) {
            return;
        }
        // Press, hold and release come from the mouse button calls, which Unity also raises for
        // touches, while positions come from the first touch.
        if (Input.GetMouseButtonDown(0)) {
            StartCoroutine("CameraUp");
            MouseDisance = this.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0f));
            mouseDown = Camera.main.ScreenToWorldPoint(new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0f));
            if (this.transform.GetChild(0).GetComponent<CenterPos>() != null) {
                center.state = KinfeState.attack;
                renderer.sprite = data.Roles[roleNum].roleColors[colorNum].attack;
                isMove = true;
                center.isCenterRig = false;//关闭中心刚体，位置自己控制，改为从左至右
            }
        }
        if (Input.GetMouseButton(0)) {
            m_MouseWorldPos = Camera.main.ScreenToWorldPoint(new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0f));
            if (Vector3.Distance(mouseDown, m_MouseWorldPos) < 0.2f) {
                return;
            }
            // z is set before the move here, so the target z is 1 plus the offset's z.
            m_MouseWorldPos.z = 1;
            this.transform.position = Vector3.MoveTowards(transform.position, m_MouseWorldPos + MouseDisance, speed * Time.deltaTime);//位移
        }
        if (Input.GetMouseButtonUp(0)) {
            StartCoroutine("CameraDown");

            if (this.transform.GetChild(0).GetComponent<CenterPos>() != null) {
                center.state = KinfeState.defense;
                renderer.sprite = data.Roles[roleNum].roleColors[colorNum].defense;
                isMove = false;
            }
        }
    }
    /// <summary>
    /// 相机上升
    /// </summary>
    /// <returns></returns>
    IEnumerator CameraUp() {
        HigtNum = 1.5f;
        // Target size is 6.5 plus 0.05 per knife, capped at 11. For example, 40 knives gives 6.5 +
        // 2 = 8.5.
        HigtNum += 5 + center.KinfeNum * CameraRadius;
        while (true) {
            // Stopped on every pass, so a CameraDown started earlier cannot pull the camera back
            // while it zooms out.
            this.StopCoroutine("CameraDown");
            if (HigtNum >= 11f) {

                HigtNum = 11f;
            }
            // Changes the size by 0.05 per pass, and each WaitForSeconds(0) yields to a later
            // frame.
            mainCamera.orthographicSize = Mathf.MoveTowards(mainCamera.orthographicSize, HigtNum, 0.05f);
            if (HigtNum - mainCamera.orthographicSize <= 0) {
                break;
            }
            if (mainCamera.orthographicSize >= 11f)
                break;
            yield return new WaitForSeconds(0);
        }
    }
    /// <summary>
    /// 相机下降
    /// </summary>
    /// <returns></returns>
    IEnumerator CameraDown() {
        float downNum = 5f;
        while (true) {
            this.StopCoroutine("CameraUp");
            // Target size is 5 plus 0.05 per knife, capped at 10. The loop ends only when the size
            // is 5 or less, so with any knives held it keeps following the knife count until
            // CameraUp stops it.
            float lowNum = downNum + center.KinfeNum * CameraRadius;

            if (lowNum >= 10f) {

                lowNum = 10f;
            }
            mainCamera.orthographicSize = Mathf.MoveTowards(mainCamera.orthographicSize, lowNum, 0.05f);
            if (mainCamera.orthographicSize <= 5f)
                break;
            yield return new WaitForSeconds(0);
        }
    }

    #region 吸到刀
    /// <summary>
    /// 吸到刀
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other) {
        if (other.transform.tag.Contains("Kinfe")) {
            KinfeControl kinfeControl = other.GetComponent<KinfeControl>();
            // Only knives in the attack state on the Normal layer are absorbed, and each absorbed
            // knife is added to the total count.
            if (kinfeControl != null && kinfeControl.state == KinfeState.attack && kinfeControl.gameObject.layer == LayerMask.NameToLayer("Normal")) {
                ReplaceKinfeTexture(other);
                GameManager.instance.kinfeTotleNum++;
            }
        }else if(other.transform.tag.Contains("Porp")) {
            Prop prop = other.transform.GetComponent<Prop>();
            switch (prop.type) {
                case propType.speed:
                    SpeedProp();
                    other.gameObject.SetActive(false);
                    break;
                case propType.absorb:
                    AbsorbProp();
                    other.gameObject.SetActive(false);
                    break;
                case propType.protect:
                    ProtectProp();
                    other.gameObject.SetActive(false);
                    break;
                case propType.weaponS:
                    // Small and big weapon props spawn 4 and 8 knives.
                    StartCoroutine(WeaponSProp(4));
                    other.gameObject.SetActive(false);
                    break;
                case propType.weaponB:
                    StartCoroutine(WeaponSProp(8));
                    other.gameObject.SetActive(false);
                    break;
                default:
                    break;
            }

        }
    }
    bool isJudgeNum;
    int loserFrames;

    /// <summary>
    /// 趣味动画
    /// </summary>
    private void AinJudge() {
        // Knife counts of 20 or more arm the loser animation.
        if (center.KinfeNum >= 20) {
            isJudgeNum = true;
        }
        if (isJudgeNum) {
            // After arming, dropping to 5 knives or fewer shows the loser sprite and sound for
            // about 0.2 seconds of counted frames. Sprite animation is paused meanwhile.
            // loserFrames only grows while the count stays at 5 or less.
            if (center.KinfeNum <= 5) {
                if (loserFrames * Time.deltaTime < 0.2f) {

                    if (SoundController.Instance.IsOpen && !SoundController.Instance.loser.isPlaying) {
                        SoundController.Instance.loser.Play();
                    }
                    gameAni = false;
                    renderer.sprite = data.Roles[roleNum].roleColors[colorNum].loser;
                }
                loserFrames++;
            }
            // At about 2.5 seconds the state resets, and the sprite returns to the current state's
            // base frame.
            if (loserFrames * Time.deltaTime > 2.5f) {
                loserFrames = 0;
                isJudgeNum = false;
                gameAni = true;
                if (center.state == KinfeState.attack) {
                    renderer.sprite = data.Roles[roleNum].roleColors[colorNum].attack;
                }
                if (center.state == KinfeState.defense) {
                    renderer.sprite = data.Roles[roleNum].roleColors[colorNum].defense;
                }
            }
        }


    }
    /// <summary>
    /// 替换刀名字，链接好的样式
    /// </summary>
    private void ReplaceKinfeTexture(Collider2D other) {
        KinfeControl otherKinfeControl = other.GetComponent<KinfeControl>();
        // If the player is not under a CenterPos-tagged parent, the knife is reparented to this
        // player's center.
        if (transform.parent == null || !transform.parent.tag.Contains("CenterPos")) {//已经加入中心点
            other.transform.parent = center.transform;
            if (other.transform.parent.tag == "CenterPos") {
                otherKinfeControl.center = other.transform.parent.GetComponent<CenterPos>();
            }
        }
        string NoLinkName = center.kinfeName;//没有连接刀的名字
        // A knife whose name differs from the center's kinfeName goes back to the pool. A pooled
        // object with that name takes its place at the same position and on the same layer.
        if (other.transform.name != NoLinkName) {
            ObjectManager.Instance.RecyleOneObject(other.gameObject);//回收没连接刀的模型
            GameObject kinfeObject = ObjectManager.Instance.GetOneObjectName(NoLinkName);//得到连接刀的模型
            kinfeObject.transform.position = other.transform.position;//赋值位置
            kinfeObject.layer = gameObject.layer;
            KinfeControl linKinfe = kinfeObject.GetComponent<KinfeControl>();
            if (kinfeObject.transform.parent == null) {
                kinfeObject.transform.parent = center.transform;
                if (kinfeObject.transform.parent.tag == "CenterPos") {
                    linKinfe.center = kinfeObject.transform.parent.GetComponent<CenterPos>();
                }
            }
            // These flags make the knife take its position from the center group instead of its
            // own physics.
            KinfeControl.IsSettingPos = true;
            linKinfe.center.isCenterRig = false;//关闭中心刚体，位置自己控制，改为从左至右
            linKinfe.IsJoinPos = true;//等于TRUE，位置重新赋值
            linKinfe.IsRig = false;
            // The original object is detached after it has been recycled.
            other.transform.parent = null;
        }
        else {
            other.gameObject.layer = gameObject.layer;
            KinfeControl.IsSettingPos = true;
            otherKinfeControl.center.isCenterRig = false;//关闭中心刚体，位置自己控制，改为从左至右
            otherKinfeControl.IsJoinPos = true;//等于TRUE，位置重新赋值
            otherKinfeControl.IsRig = false;
            // A matching knife is reused in place, and it becomes solid by turning off its
            // trigger.
            otherKinfeControl.box.isTrigger = false;
        }



    }

    /// <summary>
    /// 加速
    /// </summary>
    private void Powerful() {
        // Called only from Init, so the boost applies only when the player starts with more than 8
        // knives.
        if (center.KinfeNum > 8) {
            InGame.instance.powerpul = true;

            if (!IsSpeed) {
                IsSpeed = true;
                // Boosts are 1.5 times the base speed. For example, role 3 goes from 5.5 to 8.25.
                // The IsSpeed flag stops boosts from stacking.
                speed *= 1.5f;
                speedGame.SetActive(true);
                FindObjectOfType<CameraFlower>().cameraSpeed = speed;
                // The callback clears the flag, hides the effect and restores formerSpeed. It is
                // passed 10f here and 5f in SpeedProp.
                StartCoroutine(DelayToInvoke.DelayToInvokeDo(() => {
                    IsSpeed = false;
                    speedGame.SetActive(false);
                    speed = formerSpeed;
                    FindObjectOfType<CameraFlower>().cameraSpeed = speed;
                }, 10f));
            }
        }
    }

    bool IsSpeed;
    float formerSpeed;
    public void SpeedProp() {
        // A pickup during an active boost is ignored and does not extend it.
        if (!IsSpeed) {
            IsSpeed = true;
            speed *= 1.5f;
            speedGame.SetActive(true);
            FindObjectOfType<CameraFlower>().cameraSpeed = speed;
            StartCoroutine(DelayToInvoke.DelayToInvokeDo(() => {
                IsSpeed = false;
                speedGame.SetActive(false);
                speed = formerSpeed;
                FindObjectOfType<CameraFlower>().cameraSpeed = speed;
            }, 5f));
        }
       
    }


    /// <summary>
    /// 吸型
    /// </summary>
    bool IsAbsorb;
    public void AbsorbProp() {
        // A pickup while already active is ignored.
        if (!IsAbsorb) {
            absorbGame.SetActive(true);
            IsAbsorb = true;
            StartCoroutine(DelayToInvoke.DelayToInvokeDo(() => {
                absorbGame.SetActive(false);
                IsAbsorb = false;
            }, 8f));
        }
       


    }
    /// <summary>
    /// Public, so other code can read whether the protect effect is active.
    /// </summary>
    public bool IsProtect;

    public void ProtectProp() {
        if (!IsProtect) {
            protectGame.SetActive(true);
            IsProtect = true;
            StartCoroutine(DelayToInvoke.DelayToInvokeDo(() => {
                protectGame.SetActive(false);
                IsProtect = false;
            }, 5f));
        }
       

    }

    public IEnumerator WeaponSProp(int num) {

        InGame.instance.weaponText.gameObject.SetActive(true);
        InGame.instance.weaponText.text = num + "";
        // Shows the knife count above the player, converted to screen coordinates. The text is not
        // updated as knives spawn.
        InGame.instance.weaponText.transform.position = Camera.main.WorldToScreenPoint(new Vector3(transform.position.x, transform.position.y + 1, 1));
        while (num>0) {


            // Each pass spawns one weapon knife above the player and waits 0.1 seconds before it
            // joins the center. It then waits 0.2 more, so 4 knives take about 1.2 seconds.
            GameObject game = Instantiate(data.kinfes[armsNum].kinfePrb);
            KinfeControl kinfe = game.GetComponent<KinfeControl>();
            game.transform.position = new Vector3(transform.position.x, transform.position.y + 1, 1);
            game.GetComponent<BoxCollider2D>().isTrigger = false;
            // Naming it after the prefab drops the Clone suffix that Instantiate adds.
            game.name = data.kinfes[armsNum].kinfePrb.name;
            
            yield return new WaitForSeconds(0.1f);
            kinfe.center = center;
            kinfe.IsJoinPos = true;
            game.layer = gameObject.layer;
            kinfe.IsRig = false;
            KinfeControl.IsSettingPos = true;
            game.transform.parent = center.transform;
            num--;
            yield return new WaitForSeconds(0.2f);
        }
        InGame.instance.weaponText.gameObject.SetActive(false);
    
    }

    #endregion
}
