using UnityEngine;

public class Testing243 : MonoBehaviour
{
    public GameObject cube1;
    public Light lightInScene;
    public RectTransform imageRectTransform;

	// Use this for initialization
	void Start () {
        // create a sequence
        LeanTween.sequence().append(LeanTween.scale(cube1, Vector3.one * 3, 0.1f)).append(LeanTween.scale(cube1, Vector3.one * 5.6f, 0.2f));

        // tween a light's value

        LeanTween.sequence().append(LeanTween.value(lightInScene.gameObject, delegate(float f) { lightInScene.range = f; }, 8, 12, 0.1f)).append(LeanTween.value(lightInScene.gameObject, delegate(float f) { lightInScene.range = f; }, 12, 8, 0.2f));
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
