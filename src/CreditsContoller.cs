/*
 * Button handlers that return to the scene at build index 0 or quit the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CreditsContoller : MonoBehaviour {
	
	public void MainMenu()
    {
        SceneManager.LoadScene(0);
    }

    public void Quit()
    {
        Application.Quit();
    }

}
