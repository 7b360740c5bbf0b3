/*
 * Drives a 3D menu board. Animator bools show or hide each group of screens, and the board, which
 * carries this script, travels along named iTween paths and turns to a preset rotation for each
 * screen. Start slows time, plays the intro throw, shows only the main screen, places the board
 * and draws the throw arc. Each To... method has a ...ToMain partner that clears the same bools
 * and plays the same path reversed, so calling the two in pair brings the board back to where it
 * started.
 */
using UnityEngine;

public class MenuController : MonoBehaviour {

    /// <summary>
    /// The five main-screen animators are always switched together through their shared "atMain"
    /// bool.
    /// </summary>
    public Animator mainTitle;
    public Animator mainStart;
    public Animator mainOptions;
    public Animator mainCredits;
    public Animator mainQuit;

    /// <summary>
    /// Each sub-screen has its own bool: atStage, atOptions, atCredits and atQuit. creditsBack
    /// shares atCredits with creditsMenu.
    /// </summary>
    public Animator stageMenu;
    public Animator optionsMenu;
    public Animator creditsMenu;
    public Animator creditsBack;
    public Animator quitMenu;

    /// <summary>
    /// These are the preset poses for the board; Start fills them in.
    /// </summary>
    private Vector3 mainPos;
    private Vector3 mainRot;
    private Vector3 stageRot;
    private Vector3 optionsRot;
    private Vector3 creditsRot;
    private Vector3 quitRot;

    public Animator optionsChar;

    public LineRenderer lineRenderer;

    void Start()
    {
        // Time.timeScale is global and stays at 0.4 until something else changes it, so everything
        // driven by scaled time runs at 40% speed.
        Time.timeScale = 0.4f;

        //Plays the introduction animation where the character takes an angry shot at a level select stage (thus leading the player to open up the level select menu
        optionsChar.Play("OptionsThrow");

        //Ensures all main menu screens are visible upon load (the only menu screen that's visible to the player at the beginning)
        mainTitle.SetBool("atMain", true);
        mainStart.SetBool("atMain", true);
        mainOptions.SetBool("atMain", true);
        mainCredits.SetBool("atMain", true);
        mainQuit.SetBool("atMain", true);
        stageMenu.SetBool("atStage", false);
        optionsMenu.SetBool("atOptions", false);
        creditsMenu.SetBool("atCredits", false);
        creditsBack.SetBool("atCredits", false);
        quitMenu.SetBool("atQuit", false);

        //Preset positions and rotations for the literature board to provide the illusion of it floating around the area and rotating
        mainPos = new Vector3(6.2f, 1.1f, 8.1f);
        // 363 degrees is the same as 3 as an Euler angle.
        mainRot = new Vector3(363, 159, 347);
        stageRot = new Vector3(17, 157, 2);
        optionsRot = new Vector3(8, 156, 355);
        creditsRot = new Vector3(00, 90, 00);
        quitRot = new Vector3(-8.5f, 90, 00);

        // The board always starts at the main pose, whatever its position in the scene.
        transform.position = mainPos;
        transform.eulerAngles = mainRot;

        Trajectory();
    }


    //The trajectory of the animation where the character angrily throws something 
    public void Trajectory()
    {
        // These are the fixed start and end points of the drawn throw arc.
        Vector3 startingPoint = new Vector3(-1.6f, 0.2f, -6f);
        Vector3 endingPoint = new Vector3(-0.2f, 0.0f, -13f);

        int vertexCount = 50;

        float xDistance = startingPoint.x - endingPoint.x;
        float zDistance = startingPoint.z - endingPoint.z;

        // Per step, x changes by (-1.6 - -0.2)/50 = -0.028 and z by 7/50 = 0.14. Both are
        // subtracted, so after all 50 steps the last vertex lands exactly on endingPoint's x and
        // z.
        float xTravelling = xDistance / vertexCount;
        float zTravelling = zDistance / vertexCount;

        Vector3 gravityUpwardForce = new Vector3(0, 0.5f, 0);

        // Each vertex adds v*t + 0.5*g*t² to the height, with t = 0.294. The first step rises
        // about 0.143. After each step v drops by 0.0294, so it reaches zero near step 17, where
        // the arc peaks before it falls.
        float time = 0.294f;

        Vector3 gravityDownwardForce = new Vector3(0, -0.1f, 0);


        // This count must match the 50 SetPosition calls in the loop.
        lineRenderer.SetVertexCount(vertexCount);
        Vector3 currentVertex = startingPoint;

        for (int x = 0; x < vertexCount; x++)
        {
            Vector3 temp = new Vector3(currentVertex.x - xTravelling, currentVertex.y, currentVertex.z - zTravelling);

            temp += gravityUpwardForce * time + 0.5f * gravityDownwardForce * time * time;
            gravityUpwardForce += gravityDownwardForce * time;
            // Only the drawn point is raised by 0.5. currentVertex keeps the unraised value, so
            // the offset does not build up.
            lineRenderer.SetPosition(x, new Vector3(temp.x, temp.y + 0.5f, temp.z));
            currentVertex = temp;
        }
    }

    
    // Functions to move the menu screens to their corresponding animated positions and rotations

    // Main Menu to Level Select
    public void ToStageMenu()
    {
        mainTitle.SetBool("atMain", false);
        mainStart.SetBool("atMain", false);
        mainOptions.SetBool("atMain", false);
        mainCredits.SetBool("atMain", false);
        mainQuit.SetBool("atMain", false);
        stageMenu.SetBool("atStage", true);
        // The move takes 0.5 s and the rotation 0.7 s, so the board is still turning after it
        // arrives.
        iTween.MoveTo(gameObject, iTween.Hash("path", iTweenPath.GetPath("StagePath"), "time", 0.5, "easetype", iTween.EaseType.easeInOutSine));
        iTween.RotateTo(gameObject, stageRot, 0.7f);
    }

    // Level Select to Main Menu
    public void StageToMain()
    {
        stageMenu.SetBool("atStage", false);
        mainTitle.SetBool("atMain", true);
        mainStart.SetBool("atMain", true);
        mainOptions.SetBool("atMain", true);
        mainCredits.SetBool("atMain", true);
        mainQuit.SetBool("atMain", true);
        // GetPathReversed walks the same nodes backwards, returning the board to the start of
        // StagePath.
        iTween.MoveTo(gameObject, iTween.Hash("path", iTweenPath.GetPathReversed("StagePath"), "time", 0.5, "easetype", iTween.EaseType.easeInOutSine));
        iTween.RotateTo(gameObject, mainRot, 1.0f);
    }

    // Main Menu to Options
    public void ToOptionsMenu()
    {
        mainTitle.SetBool("atMain", false);
        mainStart.SetBool("atMain", false);
        mainOptions.SetBool("atMain", false);
        mainCredits.SetBool("atMain", false);
        mainQuit.SetBool("atMain", false);
        optionsMenu.SetBool("atOptions", true);
        iTween.MoveTo(gameObject, iTween.Hash("path", iTweenPath.GetPath("OptionsPath"), "time", 0.5, "easetype", iTween.EaseType.easeInOutSine));
        // The options transition turns over 1.0 s in both directions, while its move takes only
        // 0.5 s.
        iTween.RotateTo(gameObject, optionsRot, 1.0f);
    }

    // Options to Main Menu
    public void OptionsToMain()
    {
        optionsMenu.SetBool("atOptions", false);
        mainTitle.SetBool("atMain", true);
        mainStart.SetBool("atMain", true);
        mainOptions.SetBool("atMain", true);
        mainCredits.SetBool("atMain", true);
        mainQuit.SetBool("atMain", true);
        iTween.MoveTo(gameObject, iTween.Hash("path", iTweenPath.GetPathReversed("OptionsPath"), "time", 0.5, "easetype", iTween.EaseType.easeInOutSine));
        iTween.RotateTo(gameObject, mainRot, 1.0f);
    }

    // Main Menu to Credits
    public void ToCreditsMenu()
    {
        mainTitle.SetBool("atMain", false);
        mainStart.SetBool("atMain", false);
        mainOptions.SetBool("atMain", false);
        mainCredits.SetBool("atMain", false);
        mainQuit.SetBool("atMain", false);
        creditsMenu.SetBool("atCredits", true);
        // creditsBack is raised with creditsMenu so both show together.
        creditsBack.SetBool("atCredits", true);
        iTween.MoveTo(gameObject, iTween.Hash("path", iTweenPath.GetPath("CreditsPath"), "time", 0.5, "easetype", iTween.EaseType.easeInOutSine));
        // The Hash form lets this rotation use easeInOutQuad. The plain RotateTo(gameObject,
        // rotation, time) calls elsewhere use iTween's default easing.
        iTween.RotateTo(gameObject, iTween.Hash("rotation", creditsRot, "time", 0.5, "easetype", iTween.EaseType.easeInOutQuad));
    }

    // Credits to Main Menu
    public void CreditsToMain()
    {
        creditsMenu.SetBool("atCredits", false);
        creditsBack.SetBool("atCredits", false);
        mainTitle.SetBool("atMain", true);
        mainStart.SetBool("atMain", true);
        mainOptions.SetBool("atMain", true);
        mainCredits.SetBool("atMain", true);
        mainQuit.SetBool("atMain", true);
        iTween.MoveTo(gameObject, iTween.Hash("path", iTweenPath.GetPathReversed("CreditsPath"), "time", 0.5, "easetype", iTween.EaseType.easeInOutSine));
        // The return from credits turns over 0.8 s, while the way in took 0.5 s.
        iTween.RotateTo(gameObject, mainRot, 0.8f);
    }

    // Main Menu to Quit Menu
    public void ToQuitMenu()
    {
        mainTitle.SetBool("atMain", false);
        mainStart.SetBool("atMain", false);
        mainOptions.SetBool("atMain", false);
        mainCredits.SetBool("atMain", false);
        mainQuit.SetBool("atMain", false);
        quitMenu.SetBool("atQuit", true);
        iTween.MoveTo(gameObject, iTween.Hash("path", iTweenPath.GetPath("QuitPath"), "time", 0.5, "easetype", iTween.EaseType.easeInOutSine));
        // The quit screen uses the eased 0.5 s rotation in both directions, so its move and its
        // turn end together.
        iTween.RotateTo(gameObject, iTween.Hash("rotation", quitRot, "time", 0.5, "easetype", iTween.EaseType.easeInOutQuad));
    }

    // Quit Menu to Main Menu
    public void QuitToMain()
    {
        quitMenu.SetBool("atQuit", false);
        mainTitle.SetBool("atMain", true);
        mainStart.SetBool("atMain", true);
        mainOptions.SetBool("atMain", true);
        mainCredits.SetBool("atMain", true);
        mainQuit.SetBool("atMain", true);
        iTween.MoveTo(gameObject, iTween.Hash("path", iTweenPath.GetPathReversed("QuitPath"), "time", 0.5, "easetype", iTween.EaseType.easeInOutSine));
        iTween.RotateTo(gameObject, iTween.Hash("rotation", mainRot, "time", 0.5, "easetype", iTween.EaseType.easeInOutQuad));
    }


    //Function to exit the game entirely
    public void QuitGame()
    {
        // Application.Quit does nothing inside the Unity editor.
        Application.Quit();
    }
}
