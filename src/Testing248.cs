using UnityEngine;

public class Testing248 : MonoBehaviour
{

    public GameObject dude1;

    // Use this for initialization
    void Start()
    {

        // we store the last even id made with the id variable as an int. The id is returned by every type of LeanTween event made.
        int tweenID = LeanTween.moveX(dude1, 1.0f, 3.0f).id;
        Debug.Log("id:" + tweenID);
        // check to see if LeanTween is animating an object:
        if (LeanTween.isTweening(tweenID))
        {
            Debug.Log("I am tweening!");
        }
    }
}
