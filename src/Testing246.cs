using UnityEngine;

public class Testing246 : MonoBehaviour
{
    public GameObject tweenAlpha;
    // this is a public variable that exposes a variable we set in Unity 3d -- great for re-usable scripts
    public float gameScale = 1;

	// Use this for initialization
	void Start () {
        // A zero duration places the object at x = 10 with no visible movement.
        LeanTween.moveX(tweenAlpha, 10.0f, 0.0f);
	}
}
