/*
 * Button handlers for the title menu: one loads the play scene by name, the other quits the
 * application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class Title : MonoBehaviour
{
    public void PlayGame()   // ИэЗЩ СіРЯ МіСЄ
            {
               SceneManager.LoadScene("SampleScene"); // ЧУЗЙРЬ ОР РЬЕП
            }
    public void QuitGame()    // ИэЗЩ СіРЯ МіСЄ
            {
               Debug.Log("Game closed"); // ЙЋО№ БтДЩРЬ РлЕПЧЯДѕСі ШЎРЮЧЯБт РЇЧи ЗЮБз ЙшФЁ
               // Application.Quit has no effect in the editor, so the log is what shows the
               // handler ran there.
               Application.Quit(); //ААДТ БтДЩ, ХзНКЦЎИІ РЇЧи ЗЮБз ЙшФЁ
            }
}
