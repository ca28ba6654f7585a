using UnityEngine;
using UnityEngine.UI;

public class AlphaRaycastFilter : MonoBehaviour, ICanvasRaycastFilter
{
    private RectTransform rectTransform;
    private Image image;

    private void Awake()
    {
        rectTransform = transform as RectTransform;
        image = GetComponent<Image>();
    }

    public bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera)
    {
        Vector2 localPoint;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, screenPoint, eventCamera, out localPoint);

        Vector2 normPoint = localPoint - rectTransform.rect.min;
        normPoint.x = normPoint.x / rectTransform.rect.width;
        normPoint.y = normPoint.y / rectTransform.rect.height;

        var tex = image.sprite.texture;
        Color c = tex.GetPixel((int)(normPoint.x * tex.width), (int)(normPoint.y * tex.height));

        return c.a > 0f;
    }
}
