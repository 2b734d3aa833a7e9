/*
 * On start, sets local x to 125 times the screen aspect ratio; for example, 1.5 gives 187.5.
 */
using UnityEngine;


public class MenuIcon : MonoBehaviour {

    private void Start()
    {
        float aspect = (float)Screen.width / Screen.height;
        Vector3 tempPos = transform.localPosition;
        tempPos.x = aspect * 125;
        transform.localPosition = tempPos;
    }
}
