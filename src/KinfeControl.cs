/*
 * Controls one knife, which either orbits a character's CenterPos ring or lies loose on the field
 * on the "Normal" layer. Each frame Update does several things for an owned knife. It places the
 * knife on its ring slot and copies the ring's state. It then runs the bounce flight, the death
 * scatter and the kill animation, and finally sets the glow and rotation for the current state. In
 * collisions, a knife that hits another knife or a wall is bounced off and detached by
 * OnKinfeAddForce followed by OnCollisionDispose, and touching a weak, unprotected Leader or
 * PlayerControl marks it dead. A loose knife touched by an owned knife joins that ring through
 * ReplaceKinfeTexture. The static IsSettingPos is shared by every knife, so detaching one pauses
 * ring placement for all until something sets it again.
 */
using UnityEngine;
using GameFramework;

public class KinfeControl : MonoBehaviour {
	public KinfeState state;
	/// <summary>
	/// Frame counter shared by the bounce flight and the death scatter. Multiplied by
	/// Time.deltaTime it approximates elapsed seconds, and both routines reset it to 0 when they
	/// finish.
	/// </summary>
	private float flyFrames;
	/// <summary>
	/// Only x divided by normalized x is used in OnKinfeAddForce: 4 / 1 = 4, so the bounce speed is
	/// 4 * 5 = 20 units per second.
	/// </summary>
	private Vector2 m_preVelocity = new Vector2(4f, 0);
	[HideInInspector]
	public static bool IsSettingPos = true;
	[HideInInspector]
	public Rigidbody2D rigidbody;
	[HideInInspector]
	public BoxCollider2D box;
	[HideInInspector]
	public CenterPos center;
	/// <summary>
	/// True while the knife flies off after a bounce. Update then runs KinfeFarceTime each frame
	/// until the knife lands as a loose pickup.
	/// </summary>
	[HideInInspector]
	public bool IsRig;
	/// <summary>
	/// True while a picked-up knife glides toward its ring slot. During that time Update does not
	/// copy the ring's state.
	/// </summary>
	[HideInInspector]
	public bool IsJoinPos;
    /// <summary>
    /// While set, Update runs KinfeIsDead, which throws the knife in a random direction and clears
    /// this flag after about 0.3 seconds.
    /// </summary>
    public bool IsDead;
    /// <summary>
    /// Set when a player-layer knife kills a Leader. Update then runs Animation until its timer
    /// ends.
    /// </summary>
    private bool isAni;
    private MyScriptsSaveData data;
    /// <summary>
    /// Passed to PluginsUtil.SetVibrator on the first frame of a vibration burst.
    /// </summary>
    private long[] vibratePattern ={ 0, 125 };
	/// <summary>
	/// Counts hits this knife took from attacking knives while defending. It detaches on the third
	/// hit, and OnCollisionDispose resets the count to 0.
	/// </summary>
	public int i ;
    private float angle;
    private float speed;
    private float radius;

    // Use this for initialization
    void Start () {
		Init ();
	}
	
	// Update is called once per frame
	void Update () {
	    // A knife with no parent is loose, so it drops its ring state and ring reference. A
	    // parented knife that is not on the Normal layer is handled as a ring knife.
	    if (transform.parent==null)
	    {
	        state = KinfeState.normal;
	        center = null;
	    }
        else if (gameObject.layer != LayerMask.NameToLayer("Normal"))
		{
			// Ring knives are placed on or moved toward their slot and made solid for collisions.
			SettingTransformPos();
			box.isTrigger=false;
			// While gliding in, the knife keeps its own state; once seated it follows the ring.
			if(!IsJoinPos)
			{
				state=center.state;
			}
			//是否震动
			if(CenterPos.isVibrate&&gameObject.layer==LayerMask.NameToLayer("Player"))
			{
					IsVibrate();
			}
		}
		// KinfeIsDead sets state to normal before the switch below runs, so a dying knife runs
		// NormalState in the same frame.
		if (IsRig) {
            KinfeFarceTime ();
		}
	    if (IsDead)
	    {
	        KinfeIsDead();
	    }
        //碰撞状态播放动画
        if(isAni)
        {
            Animation();
        }
		// Each handler reapplies glow and rotation every frame; any other state value does
		// nothing.
		switch (state) {
		case KinfeState.attack:
			AttackState();
			break;
		case KinfeState.defense:
            DefenseState();
			break;
		case KinfeState.normal:
            NormalState();
			break;
		default:
			break;
		}
	}

	void Init()
	{
		rigidbody = GetComponent<Rigidbody2D> ();
		box=GetComponent<BoxCollider2D> ();
		// Resets the shared flag for all knives whenever any knife starts.
		IsSettingPos = true;
		if (transform.parent != null)
		{
			center = transform.parent.GetComponent<CenterPos>();
		}
		data = MyScriptsSaveData.GetManagerVars ();
		// Places the knife on its slot during Start, before the first Update.
		SettingTransformPos ();
	}

    //普通状态
	void NormalState()
	{
		// Only a landed loose knife (not flying and on the Normal layer) becomes a trigger, so
		// owned knives can pick it up in OnTriggerEnter2D.
		if(!IsRig)
		{
		    if (gameObject.layer == LayerMask.NameToLayer("Normal"))
		    {
		        // The glow children are turned off only when all of them are on, the same
		        // all-or-nothing test that AttackState and DefenseState use to turn them on.
		        box.isTrigger=true;
                //关闭红绿光效
                if (NormalDispose())
                {
                    transform.GetChild(0).GetChild(1).gameObject.SetActive(false);
                    transform.GetChild(0).GetChild(2).gameObject.SetActive(false);
                    if (transform.GetChild(0).childCount > 3)
                    {
                        transform.GetChild(0).GetChild(3).gameObject.SetActive(false);
                    }
                }
		    }
		}
    }

    //法向是否都关闭
    bool NormalDispose()
    {
        // Returns true only if glow children 1 and 2 of the first child are active, plus child 3
        // when that child has more than three children. Any mix of on and off returns false.
        if (transform.GetChild(0).childCount>3)
        {
            if (transform.GetChild(0).GetChild(1).gameObject.activeSelf && transform.GetChild(0).GetChild(2).gameObject.activeSelf &&
                transform.GetChild(0).GetChild(3).gameObject.activeSelf)
            {
                return true;
            }
            return false;
        }
        if (transform.GetChild(0).GetChild(1).gameObject.activeSelf && transform.GetChild(0).GetChild(2).gameObject.activeSelf)
        {
            return true;
        }
        return false;
    }
    //攻击状态
    void AttackState()
    {
        //红光打开
        if (!NormalDispose())
        {
            transform.GetChild(0).GetChild(1).gameObject.SetActive(true);
            transform.GetChild(0).GetChild(2).gameObject.SetActive(true);
            if (transform.GetChild(0).childCount > 3)
            {
                transform.GetChild(0).GetChild(3).gameObject.SetActive(true);
            }
        }
        //刀旋转
        if (transform.GetSiblingIndex()==0)
        {
            // Index 0 gets 30 degrees, the same as the formula below. Other knives spread evenly,
            // so with 4 knives index 1 gets 30 + 90 = 120 degrees.
            transform.localRotation=Quaternion.Euler(0,0,30);
            return;
        }
        float angle = 360f / transform.parent.childCount;
        float z = 30 + angle * transform.GetSiblingIndex();
        transform.localRotation = Quaternion.Euler(0, 0, z);

    }

    //防守状态
    void DefenseState()
    {
        //绿光打开
        if (!NormalDispose())
        {
            transform.GetChild(0).GetChild(1).gameObject.SetActive(true);
            transform.GetChild(0).GetChild(2).gameObject.SetActive(true);
            if (transform.GetChild(0).childCount > 3)
            {
                transform.GetChild(0).GetChild(3).gameObject.SetActive(true);
            }

        }
        //刀旋转
        if (transform.GetSiblingIndex() == 0)
        {
            // Same spacing as the attack pose but offset by 90 degrees instead of 30, so with 4
            // knives index 1 sits at 180 degrees.
            transform.localRotation = Quaternion.Euler(0, 0, 90);
            return;
        }
        float angle = 360f / transform.parent.childCount;
        float z = angle*transform.GetSiblingIndex() + 90;
        transform.localRotation = Quaternion.Euler(0, 0, z);
    }
    /// <summary>
    /// 碰撞事件
    /// </summary>
    /// <param name="other"></param>
    private void OnCollisionEnter2D(Collision2D other)
    {
		//刀碰撞
		if(other.transform.tag.Contains("Kinfe"))
		{
            // Two attacking knives both bounce and detach, and two defending knives mark the ring
            // as blocked. An attacker hitting a defender detaches itself, while the defender's i
            // goes 1, 2, 3 and it detaches at 3. A knife in normal state triggers none of these.
            KinfeControl k = other.transform.GetComponent<KinfeControl>();
            ////敌人攻击状态的刀
            if (k.state != KinfeState.normal && k.state == KinfeState.attack && state == KinfeState.attack)
            {
                OnKinfeAddForce(other);
                OnCollisionDispose();
                k.OnKinfeAddForce(other);
                k.OnCollisionDispose();
            }
            else if (k.state != KinfeState.normal && k.state == KinfeState.defense && state == KinfeState.defense)
            {
                center.isCenterRig = true;
            }
            else if (state != KinfeState.normal && k.state != KinfeState.normal && k.state == KinfeState.defense && state == KinfeState.attack)
            {
                OnKinfeAddForce(other);
                OnCollisionDispose();
                k.i = k.i+1;
                if (k.i>2)
                {
                    k.OnKinfeAddForce(other);
                    k.OnCollisionDispose();
                }
            }
            
        }

        //墙体碰撞  军团领队碰撞
        if (other.transform.tag.Contains("Obstacle"))
        {
            // A defending knife holds against a wall and only marks its ring as blocked. In any
            // other state the knife bounces and detaches, and a Leader's non-player knife first
            // makes its Leader pick a new random position.
            if (state != KinfeState.defense)
            {
                //刀在场中碰到墙时随机改变目标位置
                if (gameObject.layer!=LayerMask.NameToLayer("Player")&&transform.parent!=null&&transform.parent.tag == "CenterPos" && transform.parent.parent.name.Contains("Leader"))
                {
                    center.transform.parent.GetComponent<Leader>().RandomPos();
                }
                OnKinfeAddForce(other);
                OnCollisionDispose();
            }
            else
            {
                center.isCenterRig = true;

            }
        }

        //军团碰撞
	    if (other.transform.tag.Contains("Leader"))
	    {
	        // An owned, non-normal knife kills a Leader unless the Leader is protected, its ring
	        // is in normal state, or it holds 4 or more knives.
	        Leader leader = other.gameObject.GetComponent<Leader>();
	        if (state != KinfeState.normal&&transform.parent != null)
	        {
	            if (leader.IsProtect)
	            {
	                return;
	            }
	            if (leader.center.state != KinfeState.normal && leader.center.KinfeNum<4)
	            {
	                //判断碰撞对象是自己
	                if (gameObject.layer==LayerMask.NameToLayer("Player"))
	                {
	                    // Player kill path: an already dead Leader is skipped so the kill counts
	                    // once. Otherwise it plays the defeat sound, starts the snicker animation,
	                    // counts the kill and shows the hint; from the second kill on, the kill
	                    // count is shown too.
	                    if (leader.IsDead)
	                    {
                            return;
	                    }
                        SoundController.Instance.PlayMusic("Defeat");
                        isAni = true;
                        leader.IsDead = true;
                        center.KillNum += 1;
                        InGame.KillHitStr = center.Name;
                        InGame.KillHitStr1 = leader.center.Name;
                        InGame.instance.InKillHint();
                        if(center.KillNum>1)
                            InGame.instance.InKillNum();
                    }
	                else
	                {
	                    // Leader-versus-Leader kill shows the same hint but does not count the
	                    // kill or start the animation.
	                    if (leader.IsDead)
	                    {
                            return;
	                    }
                        InGame.KillHitStr = center.Name;
                        InGame.KillHitStr1 = leader.center.Name;
                        InGame.instance.InKillHint();
                        leader.IsDead = true;

                        SoundController.Instance.PlayMusic("Die");
                    }
                }
	        }

	    }
        //玩家碰撞
        if (other.transform.tag.Contains("Player"))
	    {
	        // The player dies when hit by a non-normal owned knife while unprotected, with its
	        // ring not in normal state and fewer than 6 knives; its knife count then drops to 0.
	        PlayerControl player = other.gameObject.GetComponent<PlayerControl>();
	        if (state != KinfeState.normal && transform.parent != null)
	        {
	            if (player.IsProtect)
	            {
	                return;
	            }
	            if (player.center.state != KinfeState.normal && player.center.KinfeNum < 6)
	            {
                    SoundController.Instance.PlayMusic("Die");
	                InGame.HintStr = "You have been defeated by "+center.Name;
	                player.IsDead = true;
	                player.center.KinfeNum = 0;
	            }
	        }
	    }

    }

    private void OnCollisionExit2D(Collision2D other)
    {
        // Leaving a wall or another knife clears the ring's blocked flag that defending contacts
        // set.
        if (other.transform.tag.Contains("Obstacle"))
        {
            if (state != KinfeState.normal && center.isCenterRig)
            {
                center.isCenterRig = false;
            }
        }
        if (other.transform.tag.Contains("Kinfe"))
        {
            if (center!=null)
            {
                center.isCenterRig = false;
            }
        }
    }

    /// <summary>
    /// 触发事件：拾取散落的刀或道具
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        // A landed loose knife on the Normal layer is absorbed only when touched by an owned knife
        // whose state is not normal.
        if (other.transform.tag.Contains("Kinfe"))
        {
            KinfeControl k = other.GetComponent<KinfeControl>();
            if (k != null && k.state != KinfeState.normal && gameObject.layer == LayerMask.NameToLayer("Normal"))
            {
                box.isTrigger = false;
                ReplaceKinfeTexture(other);
            }
        }
        else if (other.transform.tag.Contains("Porp") && state != KinfeState.normal)
        {
            // Props go to the owner two levels up: PlayerControl for Player-layer knives, Leader
            // otherwise. Each prop handled is deactivated.
            Prop prop = other.transform.GetComponent<Prop>();
            bool isPlayer = gameObject.layer == LayerMask.NameToLayer("Player");
            switch (prop.type)
            {
                case propType.speed:
                    if (isPlayer)
                        transform.parent.parent.GetComponent<PlayerControl>().SpeedProp();
                    else
                        transform.parent.parent.GetComponent<Leader>().SpeedProp();
                    other.gameObject.SetActive(false);
                    break;
                case propType.absorb:
                    if (isPlayer)
                        transform.parent.parent.GetComponent<PlayerControl>().AbsorbProp();
                    else
                        transform.parent.parent.GetComponent<Leader>().AbsorbProp();
                    other.gameObject.SetActive(false);
                    break;
                case propType.protect:
                    if (isPlayer)
                        transform.parent.parent.GetComponent<PlayerControl>().ProtectProp();
                    else
                        transform.parent.parent.GetComponent<Leader>().ProtectProp();
                    other.gameObject.SetActive(false);
                    break;
                // Both weapon props start the same coroutine, with 4 for weaponS and 8 for
                // weaponB.
                case propType.weaponS:
                    if (isPlayer)
                        StartCoroutine(transform.parent.parent.GetComponent<PlayerControl>().WeaponSProp(4));
                    else
                        StartCoroutine(transform.parent.parent.GetComponent<Leader>().WeaponSProp(4));
                    other.gameObject.SetActive(false);
                    break;
                case propType.weaponB:
                    if (isPlayer)
                        StartCoroutine(transform.parent.parent.GetComponent<PlayerControl>().WeaponSProp(8));
                    else
                        StartCoroutine(transform.parent.parent.GetComponent<Leader>().WeaponSProp(8));
                    other.gameObject.SetActive(false);
                    break;
            }
        }
    }

    /// <summary>
    ///  碰撞后执行该方法
    /// </summary>
    public void OnCollisionDispose()
    {
		// Only a knife still seated on a ring gives feedback. The player's ring starts vibration
		// and zooms the camera in by 0.05 while its size is above 5, and a Leader's ring restarts
		// its search.
		if (transform.parent != null&&transform.parent.tag.Contains("CenterPos"))
		{
            //碰撞振动效果
            if (center.transform.parent.tag.Contains("Player"))
            {
                if (!CenterPos.isVibrate)
                {
                    CenterPos.isVibrate = true;
                }
                if (Camera.main.orthographicSize > 5)
                {
                    Camera.main.orthographicSize = Camera.main.orthographicSize - 0.05f;
                }
            }
		    if (transform.parent != null && transform.parent.parent.name.Contains("Leader"))
		    {
		        center.transform.parent.GetComponent<Leader>().StartSearch();
		    }
		}
	    // Unfreezing lets the bounce velocity move the knife, and IsRig starts KinfeFarceTime.
	    // Clearing the static IsSettingPos stops slot placement for every knife until it is set
	    // again.
	    rigidbody.constraints = RigidbodyConstraints2D.None;
        IsRig = true;
        state = KinfeState.normal;
		IsSettingPos = false;
		// Detaching lowers the ring's child count, so the remaining knives' slot angles widen on
		// the next placement.
		transform.parent = null;
		i = 0;
	}
    /// <summary>
    /// 碰撞时给予一个向量的力，实现弹开效果
    /// </summary>
    public void OnKinfeAddForce(Collision2D other)
    {
		// Only the first contact is used. The knife's left direction is mirrored across the
		// contact normal, the knife turns so its right axis points along the result, and it
		// launches at 20 units per second.
		ContactPoint2D c=other.contacts[0];
		Vector2 rVel=Vector2.zero;//反弹向量
		Vector2 lineVel=transform.TransformDirection(Vector2.left);//其线速度
		// Example: with contact normal (-1, 0), a left direction of (1, 0) reflects to (-1, 0).
		rVel=Vector2.Reflect(lineVel,c.normal);//反射向量约等于点击点的法向量n
		Quaternion qua=Quaternion.FromToRotation(Vector2.right,rVel);//计算反射向量到自身的Right的旋转量
		transform.rotation=qua;
		rigidbody.velocity =rVel.normalized*m_preVelocity.x/m_preVelocity.normalized.x *5;
	}

    /// <summary>
    /// 刀被弹开 经历的过程
    /// </summary>
    void KinfeFarceTime()
    {
        // Spins 20 degrees clockwise every frame while flying.
        transform.Rotate(new Vector3(0f, 0f, -20f));
        flyFrames++;
		// After about 0.5 seconds the knife lands as a loose pickup, on the Normal layer with a
		// trigger collider and a frozen body. The counter reset here makes the 0.1-second check
		// below false on that frame.
		if (flyFrames*Time.deltaTime>0.5f) {
			gameObject.layer=LayerMask.NameToLayer("Normal");
			box.isTrigger=true;
			rigidbody.constraints=RigidbodyConstraints2D.FreezeAll;
			IsRig=false;
			flyFrames=0;
		}
		// After about 0.1 seconds of flight, ring placement resumes for all knives.
		if (flyFrames*Time.deltaTime>0.1f) {
			IsSettingPos=true;
		}
		
	}

	/// <summary>
	/// 开启振动
	/// </summary>
	void IsVibrate()
	{
        // A stored Shake value other than 0 turns vibration off; an unset key reads as 0.
        if (PlayerPrefs.GetInt("Shake") != 0)
            return;
		// The shared counter starts a burst at 0 and ends vibration after about 5 seconds. Each
		// player knife calls this every frame, so the counter advances once per such knife per
		// frame.
		if(CenterPos.vibrateFrames==0)
		{
                PluginsUtil.SetVibrator(vibratePattern);
		}
		CenterPos.vibrateFrames++;
		if(CenterPos.vibrateFrames*Time.deltaTime>5)
		{
			CenterPos.vibrateFrames=0;
			CenterPos.isVibrate=false;
		}
	}

    float aniFrames=0;
    bool isAniOver = false;
    /// <summary>
    /// 第一次碰撞动画
    /// </summary>
    void Animation()
    {
        aniFrames++;
        // Player branch: the snicker sprite is applied for the first 0.2 seconds. After 2.5
        // seconds the sprite for the ring's attack or defense state returns and gameAni resumes; a
        // ring in normal state keeps the current sprite.
        if (gameObject.layer == LayerMask.NameToLayer("Player"))
        {
            if (transform.parent != null && transform.parent.tag.Contains("CenterPos"))
            {
                PlayerControl player = FindObjectOfType<PlayerControl>();
                if (SoundController.Instance.IsOpen&&!isAniOver)
                {
                    isAniOver = true;
                }
                if (aniFrames*Time.deltaTime<0.2f)
                {
                    player.renderer.sprite = data.Roles[player.roleNum].roleColors[player.colorNum].snicker;
                    player.gameAni = false;
                }
                if (aniFrames*Time.deltaTime>2.5f)
                {
                    isAni = false;
                    isAniOver = false;
                    aniFrames = 0;
                    if (center.state==KinfeState.attack)
                    {
                        transform.parent.parent.GetComponent<PlayerControl>().renderer.sprite = data.Roles[player.roleNum].roleColors[player.colorNum].attack;
                    }
                    if (center.state == KinfeState.defense)
                    {
                        transform.parent.parent.GetComponent<PlayerControl>().renderer.sprite = data.Roles[player.roleNum].roleColors[player.colorNum].defense;
                    }
                    
                    player.gameAni = true;
                }

            }
        }
        else
        {
            // Other branch: the Leader shows the snicker sprite and plays the Snicker sound every
            // frame until 2 seconds pass, then gets its state sprite back.
            if (transform.parent != null && transform.tag.Contains("CenterPos"))
            {
                Leader leader = transform.parent.parent.GetComponent<Leader>();
                leader.renderers.sprite = data.Roles[leader.roleSpriteNum].roleColors[leader.roleColorNum].snicker;
                leader.gameAni = false;
                SoundController.Instance.PlayMusic("Snicker");
                if (aniFrames*Time.deltaTime > 2f)
                {
                    leader.gameAni = true;
                    if (center.state == KinfeState.attack)
                    {
                        leader.renderers.sprite = data.Roles[leader.roleSpriteNum].roleColors[leader.roleColorNum].attack;
                    }
                    if (center.state == KinfeState.defense)
                    {
                        leader.renderers.sprite = data.Roles[leader.roleSpriteNum].roleColors[leader.roleColorNum].defense;
                    }
                    isAni = false;
                    aniFrames = 0;
                }
            }
        }
    }

    void KinfeIsDead()
    {
        transform.parent = null;
        state = KinfeState.normal;
        transform.Rotate(new Vector3(0f, 0f, -15f));
        float x = 0;
        float y=0;
        // On the first frame the knife gets a random velocity. The int overload of Random.Range
        // gives whole numbers from -4 to 3 on each axis, so (0, 0) is possible.
        if (flyFrames == 0)
        {
            x = Random.Range(-4, 4);
            y = Random.Range(-4, 4);
            rigidbody.velocity = new Vector2(x, y);
        }
        flyFrames++;
        // After about 0.3 seconds the knife lands as a loose pickup and IsDead clears.
        if (flyFrames*Time.deltaTime>0.3f)
        {
            IsSettingPos = true;
            box.isTrigger = true;
            gameObject.layer= LayerMask.NameToLayer("Normal");
            rigidbody.constraints = RigidbodyConstraints2D.FreezeAll;
            flyFrames = 0;
            IsDead = false;
        }
    }
    /// <summary>
    /// 刀位置的确定
    /// </summary>
    public void SettingTransformPos()
    {
        if (transform.parent == null)
        {
            return;
        }
        // Slots are computed only for owned knives, and only while the shared IsSettingPos is on.
        if (gameObject.layer != LayerMask.NameToLayer("Normal")&&IsSettingPos)
		{
            //接近刀越多时半径增大
		    radius = (1.4f) + center.KinfeNum*0.03f;

		    // Radius grows by 0.03 per ring knife from 1.4, so 20 knives give 2.0. It caps at 3.4
		    // from 67 knives on.
		    if (radius >=3.4f)
		    {
		        radius = 3.4f;
		    }

			// Knives spread evenly by sibling index. With 8 children the step is 45 degrees, so
			// index 2 sits at 90 degrees, radius straight up in y; 3.14/180 turns degrees into
			// radians.
			int num = transform.GetSiblingIndex();
			angle = 360f / transform.parent.childCount;
		    float x = transform.parent.localPosition.x + radius * Mathf.Cos(num * angle * 3.14f / 180);
		    float y = transform.parent.localPosition.y + radius * Mathf.Sin(num * angle * 3.14f / 180);
		    
            // A joining knife moves radius * 0.15 per frame toward its slot and counts as seated
            // once within 0.2. A seated knife snaps straight to the slot.
            if (IsJoinPos)
				{
				speed = radius*0.15f;
					transform.localPosition=Vector3.MoveTowards( transform.localPosition, new Vector3(x, y,1), speed);
					if((new Vector3(x, y,1)-transform.localPosition).magnitude<0.2f)
					{
						IsJoinPos=false;
					}
				}
				else
				{
					transform.localPosition=new Vector3(x,y,1);
				}

		}

	}

    /// <summary>
    /// 替换刀皮肤
    /// </summary>
    void ReplaceKinfeTexture(Collider2D other)
	{
		// A knife not already on a ring adopts the touching knife's parent. If that knife has no
		// parent, this knife is left unparented and the method stops.
		if (transform.parent == null || !transform.parent.tag.Contains ("CenterPos"))
		{
            transform.parent = other.transform.parent;
		    if (other.transform.parent==null)
		    {
		        return;
		    }
		    if (transform.parent.tag.Contains("CenterPos"))
		    {
                center = transform.parent.GetComponent<CenterPos>();
            }
		}
		// If the object name differs from the ring's kinfeName, this object goes back to the pool
		// and a pooled object with that name takes its position and layer. Otherwise this knife
		// joins as it is.
		string kinfeName = center.kinfeName;
		if (gameObject.name!=kinfeName)
		{
			ObjectManager.Instance.RecyleOneObject (this.gameObject);
			GameObject go=ObjectManager.Instance.GetOneObjectName(kinfeName);
			go.transform.position=transform.position;
			go.layer=other.gameObject.layer;
			KinfeControl kinfe = go.GetComponent<KinfeControl>();
		    if (go.transform.parent == null)
		    {
                go.transform.parent = other.transform.parent;
                if (other.transform.parent == null)
                {
                    return;
                }
                if (go.transform.parent.tag == "CenterPos")
                {
                    kinfe.center = transform.parent.GetComponent<CenterPos>();
                }
		    }
			// The replacement starts gliding in, the ring's blocked flag clears, and the old
			// object leaves the ring.
			IsSettingPos=true;
			kinfe.center.isCenterRig=false;
			kinfe.IsJoinPos=true;
			transform.parent=null;
			kinfe.IsRig=false;
		}
		else
		{
			gameObject.layer=other.gameObject.layer;
			IsSettingPos=true;
			IsRig=false;
			center.isCenterRig=false;
			IsJoinPos=true;
		}
		// Player pickups zoom the camera out by 0.05 while its size is below 10, and raise the
		// collected total.
		if (center.transform.parent.tag.Contains("Player"))
		{
		    if (Camera.main.orthographicSize < 10)
		    {
                Camera.main.orthographicSize = Camera.main.orthographicSize + 0.05f;
            }
            GameManager.instance.kinfeTotleNum++;
        }
	    // In the swap branch this knife's parent was just cleared, so the Leader search runs only
	    // for a knife that joined as itself.
	    if (transform.parent != null && transform.parent.parent.name.Contains("Leader"))
	    {
	        center.transform.parent.GetComponent<Leader>().StartSearch();
        }
    }
}
