/*
 * After a half-second pause, moves the glove onto the word and reveals the word's first letter
 * there. It then moves the glove to y = -6 at the word's x.
 */
namespace WelvoNix
{
    using BranoNex;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    public class ClipBiscuitGlove : MonoBehaviour
    {

        public EnglishWords englishWord;
        public IEnumerator ShowFirstLetters()
        {
            yield return new WaitForSeconds(0.5f);
            yield return MyExtension.MoveTo(this.transform, englishWord.transform.position, 6, false);
            englishWord.ShowFirstLetter();
            yield return MyExtension.MoveTo(this.transform, new Vector3(englishWord.transform.position.x, -6, 0), 10, false);
        }
    }
}
