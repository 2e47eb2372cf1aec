using UnityEngine;

/// <summary>
/// Points at one leader from the screen edge: while the target is alive and active but off
/// screen, child 0 (the leader's icon) is shown at the edge in the target's direction; otherwise
/// it is hidden.
/// </summary>
public class LocationIndicator : MonoBehaviour
{
    public GameObject TargetToIndicate;

    private float margin = 60f;

    void Update()
    {
        GameObject icon = transform.GetChild(0).gameObject;
        Camera camera = Camera.main;
        Leader leader = TargetToIndicate == null ? null : TargetToIndicate.GetComponent<Leader>();
        if (TargetToIndicate == null || !TargetToIndicate.activeInHierarchy || (leader != null && leader.IsDead) || camera == null)
        {
            icon.SetActive(false);
            return;
        }
        Vector3 screen = camera.WorldToScreenPoint(TargetToIndicate.transform.position);
        bool onScreen = screen.x >= 0 && screen.x <= Screen.width && screen.y >= 0 && screen.y <= Screen.height;
        icon.SetActive(!onScreen);
        if (onScreen)
        {
            return;
        }
        Vector2 center = new Vector2(Screen.width / 2f, Screen.height / 2f);
        Vector2 direction = (Vector2)screen - center;
        float halfWidth = Screen.width / 2f - margin;
        float halfHeight = Screen.height / 2f - margin;
        float scale = Mathf.Min(halfWidth / Mathf.Abs(direction.x == 0 ? 1e-4f : direction.x), halfHeight / Mathf.Abs(direction.y == 0 ? 1e-4f : direction.y));
        icon.transform.position = center + direction * scale;
    }
}
