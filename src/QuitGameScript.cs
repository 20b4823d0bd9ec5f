/*
 * Offers one public method that ends the running player through Application.Quit.
 */
using UnityEngine;

public class QuitGameScript : MonoBehaviour
{
    public void QuitGame()
    {
        Application.Quit();
    }
}
