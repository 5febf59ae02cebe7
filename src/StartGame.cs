using UnityEngine;
using UnityEngine.SceneManagement;

public class StartGame : MonoBehaviour
{

	// Use this for initialization
	void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    /// <summary>
    /// Scene loading by name needs the game scene listed in the build settings.
    /// </summary>
    public void LoadGame()
    {
        // loads the game level
        SceneManager.LoadScene("SampleScene");
    }
}
