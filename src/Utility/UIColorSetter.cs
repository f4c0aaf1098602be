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
            // Copied at Start; SetPlayerColor copies it again after the material's colour changes.
            SetBackGroundColor();
        }

        private void SetBackGroundColor()
        {
            _uiBackground.color = playerMat.color;
        }

        public void SetPlayerColor()
        {
            SetBackGroundColor();
        }
    }
}
