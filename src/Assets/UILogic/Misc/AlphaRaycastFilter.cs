/*
 * Lets UI raycasts hit an Image only where its sprite pixel has some opacity, so clicks on fully
 * transparent areas reach whatever lies beneath. The screen point is converted to the rect's local
 * space, normalised to 0..1 across the rect, then mapped into the sprite's region of the texture.
 * E.g. the rect's centre samples the centre of the sprite's textureRect. GetPixel needs the
 * texture to be readable.
 */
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
        var r = image.sprite.textureRect;
        Color c = tex.GetPixel((int)(r.x + normPoint.x * r.width), (int)(r.y + normPoint.y * r.height));

        return c.a > 0f;
    }
}
