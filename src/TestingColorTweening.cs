/*
 * Tweens a colour from red to green over one second, logging each update together with the string
 * passed as its update parameter.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestingColorTweening : MonoBehaviour
{
    private void Start()
    {
        LeanTween.value(gameObject, Color.red, Color.green, 1f).setOnUpdate(OnTweenUpdate).setOnUpdateParam(new object[] { 2.ToString() });
    }
    
    private void OnTweenUpdate(Color update, object obj)
    {
        var objs = obj as object[];
        Debug.Log("update:"+update+" obj:" + objs[0]);
    }
}
