/*
 * Shows the saved crystal total beside an icon, starting with the flower sprite, the flower number
 * font and a fully transparent text_x image.
 */
using BranoNex;
using UnityEngine;
using UnityEngine.UI;

namespace WelvoNix {
    public class Allcrystal : MonoBehaviour
    {
        public Text CurAllcrystal;
        public Image CurCrystalImage;
        public Sprite crystalSprite;
        public Sprite flowerSprite;
        public Image text_x;
        public Font crystalNum;//数字
        public Font flowerNum;//数字

        private void Awake()
        {
            CurCrystalImage.sprite = flowerSprite;
            text_x.color = new Color(text_x.color.r,text_x.color.g,text_x.color.b,0);
            CurAllcrystal.font = flowerNum;
        }
        private void Update()
        {
            // Refreshes the total from SaveManager every tenth frame rather than every frame.
            if (Time.frameCount % 10 == 0)
            {
                CurAllcrystal.text = SaveManager.GetInstance().PermanentData.iAllcrystal + "";
            }
        }
    }
}
