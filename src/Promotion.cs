/*
 * The same slide-in from the left, gated on ConnectManager2 holding a promotion address.
 * OpenPromotion opens the link built from that address.
 */
using UnityEngine;

public class Promotion : MonoBehaviour {

    bool ChangEnd = false;
    RectTransform rectT;
    Vector2 offsetMin;
    Vector2 offsetMax;
    float offsetX = -500;
    float offsetY = 2000;
    float sizeX = 300;
    float sizeY = 100;

    void Awake() {
        rectT = (RectTransform)this.gameObject.transform;
        offsetMin = rectT.offsetMin;
        offsetMax = rectT.offsetMax;
        rectT.offsetMin = new Vector2(offsetMin.x + offsetX, offsetMin.y + offsetY);
        rectT.offsetMax = new Vector2(offsetMax.x + offsetX, offsetMax.y + offsetY);
    }

    void Update() {
        // Nothing moves until a non-empty promotion address is known.
        if(ConnectManager2.Ins.PromotionAdress == string.Empty)
            return;
        if(CanvasManager.Ins.Changing && !ChangEnd)
            return;

        if(!ChangEnd) {
            ChangEnd = true;
            rectT.offsetMin = new Vector2(offsetMin.x + offsetX, offsetMin.y);
            rectT.offsetMax = new Vector2(offsetMax.x + offsetX, offsetMax.y);
        }

        // offsetX is negative here, so the element starts left of its home position; the gap is
        // taken as original minus current to keep it positive.
        if((offsetMin.x - rectT.offsetMin.x) > 0.1f) {
            float posX = Mathf.Lerp(rectT.offsetMin.x, offsetMin.x, Time.deltaTime * 5);
            float posXMax = Mathf.Lerp(rectT.offsetMax.x, offsetMax.x, Time.deltaTime * 5);
            rectT.offsetMin = new Vector2(posX, offsetMin.y);
            rectT.offsetMax = new Vector2(posXMax, offsetMax.y);
            rectT.sizeDelta = new Vector2(sizeX, sizeY);
        }


    }


    /// <summary>
    /// Opens the URL that HttpQuery builds from the current promotion address.
    /// </summary>
    public void OpenPromotion() {
        Application.OpenURL(HttpQuery.Ins.promosionUrl(ConnectManager2.Ins.PromotionAdress));
    }
}
