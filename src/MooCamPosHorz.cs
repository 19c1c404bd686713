/*
 * Keeps an object placed relative to the screen's aspect ratio, both in edit mode and in play.
 * horzVal and the X edges are stored as fractions of a width factor, width times 3/4 divided by
 * height, which is 1 on a 4:3 screen. In play, FixedUpdate calls updatePos each step to rebuild
 * the position, and the scale when noScaling is off. In the editor, setScreenPoint reads the
 * object's current placement back into those values when getEditorPlacement is set.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MooCamPosHorz : MonoBehaviour
{

    public bool includeVertical;
    int frameCount;
    public float horzVal = 0.5f;
    public bool getEditorPlacement = true;

    //If getEditorPlacement is false, then edge values are kept as is. If it's true, they are updated to match object's transform position when in placement

    public float edgePosX = 0.5f;
    public float edgePosY = 0.25f;
    public float edgeNegX = 0.5f;
    public float edgeNegY = 0.5f;
    public bool noScaling = true;

    void Start()
    {
    }
    float lastWidth = -1;
    float lastHeight = -1;

    public void setScreenPoint(int ScreenX, int ScreenY)
    {
        float _width = ScreenX;
        float _height = ScreenY;
        if (getEditorPlacement && !Application.isPlaying)
        {
            //for lining up placement in the editor
            if (noScaling)
            {
                // updatePos runs only when the screen size has changed, refitting the object to
                // the new aspect before its placement is read back.
                if (_width != lastWidth || _height != lastHeight)
                {
                    updatePos(_width, _height);
                }
                // Example: on 1600x900 the factor is 1.333, so an object at local x 0.666 stores
                // horzVal 0.5.
                float tempRat = (_width * 3 / 4f) / _height;
                horzVal = transform.localPosition.x / tempRat;
            }

            if (noScaling == false)
            {
                if (_width != lastWidth || _height != lastHeight)
                {
                    updatePos(_width, _height);
                }
                float tempWidth = (_width * 3 / 4f) / _height;
                edgeNegX = (transform.localPosition.x - transform.localScale.x * 0.5f) / tempWidth;
                edgePosX = (transform.localPosition.x + transform.localScale.x * 0.5f) / tempWidth;
                // The Y edges are stored unscaled, because the factor applies only horizontally.
                edgeNegY = transform.localPosition.y - transform.localScale.y * 0.5f;
                edgePosY = transform.localPosition.y + transform.localScale.y * 0.5f;
            }
        }
        lastWidth = ScreenX;
        lastHeight = ScreenY;
    }

    public void updatePos(float screenWidth, float screenHeight)
    {
        if (noScaling)
        {
            float tempMul = (screenWidth * 3f / 4f) / screenHeight;
            transform.localPosition = new Vector3(horzVal * tempMul, transform.localPosition.y, transform.localPosition.z);
        }

        if (noScaling == false)
        {
            float tempMul = (screenWidth * 3f / 4f) / screenHeight;
            // The centre is the midpoint of the X edges and the width is their span, both scaled
            // by the factor. Edges 0.2 and 0.8 on factor 1.333 give x 0.667 and width 0.8.
            float tempWidth = (edgeNegX + edgePosX) * 0.5f;
            float yDist = transform.localPosition.y;

            // Without includeVertical, the current y position and height are kept.
            if (includeVertical)
            {
                yDist = (edgeNegY + edgePosY) * 0.5f;
            }

            transform.localPosition = new Vector3(tempWidth * tempMul, yDist, transform.localPosition.z);
            float tempWidthScale = ((edgePosX - edgeNegX) * tempMul);

            float tempHeight = transform.localScale.y;
            if (includeVertical)
            {
                tempHeight = edgePosY - edgeNegY;
            }
            transform.localScale = new Vector3(tempWidthScale, tempHeight, transform.localScale.z);
        }
    }

    void FixedUpdate()
    {
        if (frameCount > -1 && Application.isPlaying)
        {
            updatePos(Screen.width, Screen.height);
        }
        frameCount++;
    }
}
