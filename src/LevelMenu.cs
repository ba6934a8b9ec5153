/*
 * Shows the controls screen with the camera held at the initial position. It moves to the Menu
 * scene on any key or after 30 seconds, keeping the Scenario object alive across the load.
 */
using UnityEngine;

public class LevelMenu : MonoBehaviour {

    private float startTime;

	// Use this for initialization
	void Start () {
        this.transform.position = Global.InitialCamPosition;
	    startTime = Time.time;
        // -1 stops Global.Play from starting the game while this screen is shown.
        Global.iLaberinto = -1;
    }
	
	// Update is called once per frame
	void Update () {

        GoMenu();

        this.transform.position = Global.InitialCamPosition;

        Informacion();
	}

    private void GoMenu()
    {
        // Example: with startTime 2.0, the menu loads once Time.time passes 32.0.
        if (Input.anyKeyDown || Time.time > startTime + 30)
        {
            // Restores maze 0 before the menu loads.
            Global.iLaberinto = 0 ;
            DontDestroyOnLoad(GameObject.Find("Scenario"));
            Application.LoadLevel("Menu");
        }
    }

    private void Informacion()
    {
        var Info = GameObject.Find("Informacion");
        Info.guiText.text = "Controles: \n    Flechas - A,D,W,S\n    P: Pausa\n    Puedes usar también Joystic.\nPresiona Enter para continuar.";
    }
}
