using UnityEngine;
using UnityEngine.UI;

namespace Utility
{
    public class UIColorSetter : MonoBehaviour
    {
        public Material playerMat;
        private Image _uiBackground;

        private void Start()
        {
            _uiBackground = GetComponent<Image>();
            // Copied once at Start, so later changes to the material's colour do not reach the
            // background.
            SetBackGroundColor();
        }

        private void SetBackGroundColor()
        {
            _uiBackground.color = playerMat.color;
        }

        public void SetPlayerColor()
        {
            
        }
    }
}
