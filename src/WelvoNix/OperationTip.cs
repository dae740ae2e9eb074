/*
 * Moves an arrow tip to a position and shows one of four colored arrows, read in order from the
 * first four children at Start. ShowOperationTip only activates the chosen arrow, so an arrow
 * shown earlier stays visible until SetTipActiveFlase hides all four.
 */
using UnityEngine;

namespace WelvoNix {
    public class OperationTip : MonoBehaviour
    {
        /// <summary>
        /// Values 0 to 3 match child indices 0 to 3, in the order the arrows are read.
        /// </summary>
        public enum TipState
        {
            tone1=0,//蓝
            tone2=1,//绿
            tone3=2,//橙
            tone4=3,//红
        }
        private GameObject arrowTone1;
        private GameObject arrowTone2;
        private GameObject arrowTone3;
        private GameObject arrowTone4;
        void Start()
        {
            arrowTone1 = transform.GetChild(0).gameObject;
            arrowTone2 = transform.GetChild(1).gameObject;
            arrowTone3 = transform.GetChild(2).gameObject;
            arrowTone4 = transform.GetChild(3).gameObject;
        }
        public void ShowOperationTip(Vector3 pos,TipState _tip= TipState.tone1)
        {
            // Moves the whole tip to pos in world space before picking the arrow.
            transform.position = pos;
            if (_tip== TipState.tone1)
                arrowTone1.SetActive(true);
            else if(_tip==TipState.tone2)
                arrowTone2.SetActive(true);
            else if (_tip == TipState.tone3)
                arrowTone3.SetActive(true);
            else if (_tip == TipState.tone4)
                arrowTone4.SetActive(true);
        }
        public void SetTipActiveFlase()
        {
            arrowTone1.SetActive(false);
            arrowTone2.SetActive(false);
            arrowTone3.SetActive(false);
            arrowTone4.SetActive(false);
        }
    }
}
