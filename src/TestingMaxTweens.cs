/*
 * Caps LeanTween at 20 tweens, then creates one colliderless cube per frame until 20 exist, each
 * moving right after a delay and logging the time scale when done.
 */
using UnityEngine;
using Object = UnityEngine.Object;

public class TestingMaxTweens : MonoBehaviour
{
    private int tweenIter;

    private void Awake()
    {
        LeanTween.init(20);
    }

    private void Update()
    {
        if (tweenIter < 20)
        {
            var cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
#pragma warning disable 618
            Destroy(cube.GetComponent(typeof(BoxCollider)));
#pragma warning restore 618

            LeanTween.moveX(cube, 100, 2f).setUseEstimatedTime(true).setOnComplete(
                () => { Debug.Log("finishes Time:" + Time.timeScale); }).setDelay(.1f);

            tweenIter++;
        }

        // Set every frame, so scaled time stays at zero throughout.
        Time.timeScale = 0;
    }
}
