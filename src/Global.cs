/*
 * Holds the game's shared static state: maze number, difficulty, play status, camera positions,
 * minimum time and the music option. Update runs Pausa and then Play, so the P key toggles pause
 * and any key moves a Restart status into Play. CargaEscenario writes new maze settings, raises
 * IsLevelLoaded with the same values, then loads the maze scene. Because of that order, handlers
 * see the new settings before the scene changes.
 */
using System;
using UnityEngine;

/// <summary>
/// Global.
/// </summary>
public class Global
{
    public enum TipoMenu
    {
        Laberinto,
        Dificultad,
        Creditos,
        Salir   
    }

    public enum LevelType
    {
        Easy,
        Medium  ,
        Hard
    }

    public enum LevelStatusType
    {
       New,
       Loaded,
       Destroyed  
    }

    public enum StatusType
    {
        Play,
        Pause,
        Stop,
        Restart,
        End
    }

    public static event EventHandler IsLevelLoaded;
    public static StatusType GameStatus { get;set; }    

    public static LevelType Level {get;set;}

    // Indica el número de laberinto que se está jugando
    public static int iLaberinto {get;set;}

    // Para controlar la acción del evento.
    public static LevelStatusType LevelStatus { get; set; }

    // Manejo de cámara
    public static Vector3 InitialCamPosition { get; set; }
    public static Vector3 ActualCamPosition { get; set; }

    public static float MinTime { get; set; }
   
    private static Global global;
    /// <summary>
    /// Status to return to when a pause ends. Play also sets it once the game starts.
    /// </summary>
    private static StatusType OldStatus = StatusType.Restart;

    // Controla la Reproduccion de Audio 
    /// <summary>
    /// <c>true</c> Reproduce Audio.
    /// <c>false</c> No Reproduce audio.
    /// </summary>
    public static bool OptPlayMusic { get; set; }

    /// <summary>
    /// Starts in Restart on maze 0 at Easy, so Play can begin the game on the first key press.
    /// </summary>
    static Global()
	{ 
        Global.GameStatus = StatusType.Restart;
        Global.OldStatus = StatusType.Restart;
        Global.iLaberinto = 0;
        Global.Level = LevelType.Easy;
        Global.LevelStatus = LevelStatusType.New;

        OptPlayMusic = true;
	}

    /// <summary>
    /// Creates the single instance on first use. OnIsLevelLoaded passes this field as the event
    /// sender, so the sender is null until getInstance has run.
    /// </summary>
    public static Global getInstance()
    {
        if (Global.global == null)
        {
            Global.global = new Global();
        }

        return Global.global;
    }

    public static void Update()
    {
        // Pausa runs first in the same frame. Pressing P while in Restart gives Pause with
        // OldStatus Restart, so Play does not start. A second P returns to Restart.
        Pausa();
        Play();
    }

    private static void Pausa()
    {
        if (Input.GetKeyDown(KeyCode.P))
        {
            // Example: Play, then P gives Pause with OldStatus Play, then P again gives Play.
            if (Global.GameStatus != StatusType.Pause)
            {
                Global.OldStatus = Global.GameStatus;
                Global.GameStatus = StatusType.Pause;
				
                Debug.Log("Pausado");
            }
            else
            {
                Global.GameStatus = Global.OldStatus;
            }
        }
    }

    private static void Play()
    {
        // Starts only from Restart, and only when iLaberinto is not -1, the value LevelMenu sets
        // while it shows the controls.
        if (Input.anyKeyDown && Global.GameStatus == Global.StatusType.Restart && Global.iLaberinto > -1)
        {           
            GameStatus = StatusType.Play;
            // Keeps OldStatus at Play so a later unpause returns to Play.
            OldStatus = GameStatus;
			
            Debug.Log("Playing");
        }
    }

    public static void CargaEscenario(int _iLaberinto, Global.LevelType Dificultad, Global.StatusType _Estatus)
    {
        iLaberinto = _iLaberinto;
        Level = Dificultad;
        GameStatus = _Estatus;
        // Every load resets LevelStatus to New.
        LevelStatus = LevelStatusType.New;

        Debug.Log(string.Format("Laberinto: {0}, Dificultad: {1}, Estatus: {2}", iLaberinto, Level, GameStatus));

        Debug.Log("Global pre level loaded - Laberinto:" + Global.iLaberinto);
        // Lanzo el evento indicando que iLaberinto va a cargar
        OnIsLevelLoaded(new LoadLevelEventArgs(iLaberinto, Level, GameStatus));
        
        // Cargo la escena del laberinto
        Application.LoadLevel("Escena1Laberinto");
    }

    static void OnIsLevelLoaded (LoadLevelEventArgs e)
    {
        // Raises the event only when a handler is subscribed.
        if (IsLevelLoaded != null) 
        {
            IsLevelLoaded(Global.global, e);
        }
    }

    
}
