/*
 * Slides every child of this object up or down its local Y axis in a repeating, eased loop.
 */
using UnityEngine;

public class ArrowAnimator : MonoBehaviour {
    public float startVal;
    public bool negate;
    public float maxVal = 1;
    public float speed = 1;

    void Update()
    {
        startVal += (maxVal - startVal) * SolidTime.deltaTime * 2;
        // Within 0.1 of maxVal the value restarts at zero; with maxVal 1 it restarts once past
        // 0.9.
        if(Mathf.Abs(startVal - maxVal) < 0.1f)
        {
            startVal = 0;
        }
        foreach(Transform t in transform)
        {
            t.localPosition = new Vector3(0,negate ? startVal : -startVal,0);
        }
    }
}
