using UnityEngine;

public class RingExpandEffect : MonoBehaviour
{
    public float startSize = 3;
    public float endSize = 10;
    public float duration = 0.5f;
    public Color ringColor = Color.white;

    private SpriteRenderer sp;
    private float elapsed;

    void Start()
    {
        sp = GetComponent<SpriteRenderer>();
    }

    // 光环由 startSize 扩大到 endSize，颜色由 ringColor 淡出到透明，然后销毁
    void Update()
    {
        elapsed += Time.deltaTime;
        float t = Mathf.Clamp01(elapsed / duration);
        transform.localScale = Vector3.one * Mathf.Lerp(startSize, endSize, t);
        sp.color = Color.Lerp(ringColor, Color.clear, t);
        if (t >= 1)
            Destroy(gameObject);
    }
}
