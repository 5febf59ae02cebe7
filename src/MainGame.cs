using UnityEngine;
using UnityEngine.UI; 
using UnityEngine.SceneManagement;

/// <summary>
/// Owns score, elapsed time, the win check and pause and restart input for the scene.
/// </summary>
public class MainGame : MonoBehaviour
{
    //Variables
    public TextMesh scoreText;
    public TextMesh finalScoreText;
    public TextMesh victoryText;
    public bool wonGame;

    public Canvas gameOverScreen;
    public Canvas startScreen;
    public Canvas victoryScreen;
    public Text controls;

    private int score = 0;
    private int blockCount = 0;

    private BallController ballController;
    private Player player;

    private float stopWatch;
    private float beginTime;

    //Start function that turns off all of the game options
    void Start()
    {
        ballController = GameObject.Find("Ball").GetComponent<BallController>();
        player = GameObject.Find("Paddle").GetComponent<Player>();

        gameOverScreen.enabled = false;
        victoryScreen.enabled = false;
        finalScoreText.gameObject.SetActive(false);
        victoryText.gameObject.SetActive(false);

        // Every block counts toward the win, whatever its colour.
        blockCount = GameObject.Find("Blocks").transform.childCount;
    }

    //Update function that allows the player to pause and restart the game
    //while allowing the game to update the UI
    void Update()
    {
        // GetKeyDown fires once a press, so holding R reloads the scene once.
        if (Input.GetKeyDown("r") || Input.GetMouseButtonDown(1))
        {
            RestartGame();
        }
        if (Input.GetKeyDown("p") || (Input.GetMouseButtonDown(0) && !startScreen.enabled && 
                                  Input.GetMouseButtonDown(0) && !gameOverScreen.enabled))
        {
            // Pausing freezes physics and Time.time; the controls text is shown only while paused.
            if (Time.timeScale == 1)
            {
                Time.timeScale = 0;
                controls.gameObject.SetActive(true);
            } else
            {
                Time.timeScale = 1;
                controls.gameObject.SetActive(false);
            }
        }

        //allow the game to keep track of time
        if (!startScreen.enabled && !gameOverScreen.enabled
            && !victoryScreen.enabled)
        {
            // The clock stops once any start, game-over or victory screen is shown, so the final
            // time stays fixed.
            stopWatch = Time.time - beginTime;
        }
        scoreText.text = "Score: " + score.ToString() + "\nTime: " + stopWatch.ToString();
        finalScoreText.text = "Your Score: " + score.ToString() + "\nFinal Time: " + stopWatch.ToString();
        // Destroyed blocks leave the Blocks parent, so a count of zero means every block has been
        // cleared.
        blockCount = GameObject.Find("Blocks").transform.childCount;

        //player wins if no blocks are left
        if (blockCount == 0)
        {
            // Setting wonGame stops a later fall through the bottom wall from showing the
            // game-over screen.
            wonGame = true;
            victoryScreen.enabled = true;
            finalScoreText.gameObject.SetActive(true);
            victoryText.gameObject.SetActive(true);
        }
    }

    //update the UI with the player's new score
    public void UpdateScore(int addedScore)
    {
        score += addedScore;
    }
    
    //start the game and the ball and paddle
    public void StartGame()
    {
        startScreen.enabled = false;
        controls.gameObject.SetActive(false);
        ballController.StartBall();
        player.StartPaddle();
        // The clock counts from this moment, not from when the scene loaded.
        beginTime = Time.time;
    }

    //restart the game by loading the game scene again
    public void RestartGame()
    {
        stopWatch = 0;
        Time.timeScale = 1;
        // Reloading the scene resets every field to its initial value.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
}
