/*
 * Runs the game through Host and the stub engine under xUnit, then checks scenes, tile counts by
 * material, positions and Global's state after scripted frames. Before each test the constructor
 * resets the shared static state: Global's IsLevelLoaded field, the stub's scene list, both
 * statuses and any pending level. Maze walks from Titulo through one Return frame to a Menu
 * choice, which leaves the maze scene built. Expected values come from the map files under
 * Resources/Laberintos, with helpers that place a map character at x = -column and z = line.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// Global y la escena del stand-in son estaticos: las pruebas van una tras otra
[Collection("Juego")]
public class GameTests
{
    private readonly StringWriter log = new StringWriter();

    public GameTests()
    {
        // Cada CargaNivel que empezo sigue suscrito: se parte sin ninguno
        typeof(Global).GetField("IsLevelLoaded", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        GameObject.Scene.Clear();
        Global.LevelStatus = Global.LevelStatusType.New;
        Global.GameStatus = Global.StatusType.Restart;
        Application.LevelToLoad = null;
        // Console output is captured from here on, so tests can assert on exceptions that Host
        // logs for a failing script.
        Console.SetOut(log);
    }

    private static string Map(string name)
    {
        return File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "Laberintos", name + ".txt"));
    }

    private static int Count(string material)
    {
        return GameObject.Scene.Count(g => g.renderer != null && g.renderer.material != null && g.renderer.material.name == material);
    }

    private static Vector3 Position(string name)
    {
        return GameObject.Find(name).transform.position;
    }

    // Titulo, una tecla, y el Menu con la eleccion
    private static void Maze(string choice)
    {
        Host.LoadScene("Titulo");
        Host.Frame("\r");
        Host.Menu(choice);
    }

    // Posicion (x, z) del caracter c en el mapa, como la pone CreateMap
    private static Vector3 Find(string map, char c, float y)
    {
        var lines = map.Split('\n');
        var z = Array.FindIndex(lines, l => l.IndexOf(c) >= 0);
        return new Vector3(-lines[z].IndexOf(c), y, z);
    }

    [Fact]
    public void TitleShowsItsMapAndTheControlsThenGoesToTheMenu()
    {
        Host.LoadScene("Titulo");
        Assert.Equal("Titulo", Host.Scene);
        Assert.Equal(Map("Titulo").Count(c => c != '\n'), Count("Brick") + Count("Terrain") + Count("Water"));
        Assert.Contains("P: Pausa", GameObject.Find("Informacion").guiText.text);

        Host.Frame("\r");
        Assert.Equal("Menu", Host.Scene);
        Assert.Equal(0, Global.iLaberinto);
        // Scenario was made in Titulo, so finding it in the Menu scene means it was kept through
        // the scene change.
        Assert.NotNull(GameObject.Find("Scenario"));

        Host.LoadScene("Titulo");
        // With no key pressed, moving Time.time on by 31 seconds is enough for the title to go to
        // the Menu.
        Time.time += 31;
        Host.Frame("");
        Assert.Equal("Menu", Host.Scene);
    }

    [Fact]
    public void MenuChoiceBuildsTheMazeFromItsMap()
    {
        Maze("2 Medium");
        var map = Map("Laberinto2");
        var lines = map.Split('\n');
        var d = map.Count(c => c == 'D');

        // El CargaNivel del titulo falla en el Menu, sin jugador, y deja el nivel en New
        Assert.Contains("Object reference not set to an instance of an object.", log.ToString());
        Assert.Equal("Escena1Laberinto", Host.Scene);
        Assert.Equal(map.Count(c => c == 'X'), Count("Brick"));
        Assert.Equal(map.Count(c => c == '.') + d, Count("Terrain"));
        Assert.Equal(map.Count(c => c == ' '), Count("Water"));
        Assert.Equal(2, Count("Sand"));
        Assert.Equal(Find(map, 'I', 0).ToString(), Position("PersonajeSphere").ToString());
        Assert.Equal(Find(map, 'I', -0.5f).ToString(), CargaNivel.START.ToString());
        Assert.Equal(Find(map, 'F', -0.5f).ToString(), CargaNivel.END.ToString());
        // These are integer halves: a first line of 20 characters and 15 lines give (-10, 10, 7).
        Assert.Equal(new Vector3(-(lines[0].Length / 2), lines[0].Length / 2, lines.Length / 2).ToString(), Global.InitialCamPosition.ToString());
        // With 10 D characters this is (10 + 3) / 5 = 2.6; the Easy run just after expects 0.
        Assert.Equal((d + d / 3) / 5.0f, Global.MinTime);
        Assert.Equal(Global.LevelStatusType.Loaded, Global.LevelStatus);

        Maze("2 Easy");
        Assert.Equal(0.0f, Global.MinTime);
    }

    [Fact]
    public void KeysStartPlayAndPToggles()
    {
        Maze("1 Easy");
        // A frame with no key leaves the game in Restart; Return then starts play, and each P
        // switches between Pause and Play.
        Host.Frame("");
        Assert.Equal(Global.StatusType.Restart, Global.GameStatus);
        Host.Frame("\r");
        Assert.Equal(Global.StatusType.Play, Global.GameStatus);
        Host.Frame("p");
        Assert.Equal(Global.StatusType.Pause, Global.GameStatus);
        Host.Frame("p");
        Assert.Equal(Global.StatusType.Play, Global.GameStatus);
    }

    [Fact]
    public void CameraFollowsThePlayerOnlyInHard()
    {
        Maze("2 Hard");
        Host.Frame("\r");
        var player = Position("PersonajeSphere");
        // In Hard the camera sits over the player at a third of the initial camera height.
        Assert.Equal(new Vector3(player.x, Global.InitialCamPosition.y / 3, player.z).ToString(), Position("Main Camera").ToString());

        Maze("1 Easy");
        Host.Frame("\r");
        Assert.Equal(Global.StatusType.Play, Global.GameStatus);
        Assert.Equal(Global.InitialCamPosition.ToString(), Position("Main Camera").ToString());
    }

    [Fact]
    public void LevelLoadedEventBuildsTheMazeAtOnce()
    {
        Maze("2 Easy");
        // Called while the maze scene is up and without a frame, index 3 reads Laberinto4 and the
        // player moves to its I.
        Global.CargaEscenario(3, Global.LevelType.Easy, Global.StatusType.Restart);
        Assert.Equal(Global.LevelStatusType.Loaded, Global.LevelStatus);
        Assert.Equal(Find(Map("Laberinto4"), 'I', 0).ToString(), Position("PersonajeSphere").ToString());
    }

    [Fact]
    public void UnknownMazeKeepsTheLastMapAndAnEmptyMapBuildsNothing()
    {
        Maze("2 Easy");
        var tiles = Count("Brick");
        // Index 7 is outside 0 to 5, so the last map name stays and the map is built again next to
        // the old tiles, doubling the Brick count.
        Global.CargaEscenario(7, Global.LevelType.Easy, Global.StatusType.Restart);
        Assert.Equal("Laberinto2", CargaNivel.LaberintoTxt);
        Assert.Equal(2 * tiles, Count("Brick"));

        // An empty map file adds no tiles, and the message about the missing Laberinto resource is
        // expected in the log.
        File.WriteAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "Laberintos", "Vacio.txt"), "");
        CargaNivel.LaberintoTxt = "Vacio";
        Global.CargaEscenario(7, Global.LevelType.Easy, Global.StatusType.Restart);
        Assert.Equal(2 * tiles, Count("Brick"));
        Assert.Contains("No existe el recurso Laberinto", log.ToString());
    }
}
