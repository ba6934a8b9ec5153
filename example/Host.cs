// Hace la parte de Unity para este juego: carga las escenas (sin ficheros de escena), pone los
// scripts, corre los frames con las teclas de cada linea y muestra como texto lo que se veria.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Host
{
    const string PREGUNTA = "Menu: laberinto (1-6) y dificultad (Easy, Medium, Hard), p. ej. 2 Hard";

    private static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();
    /// <summary>
    /// Scripts attached since the last frame; the next Frame runs their Start once and then moves
    /// them into scripts for Update.
    /// </summary>
    private static readonly List<MonoBehaviour> nuevos = new List<MonoBehaviour>();

    public static string Scene { get; private set; }

    public static void Main()
    {
        var reloj = DateTime.Now;
        LoadScene("Titulo");

        // Cada linea es un frame: bajan sus caracteres y Return
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Time.time = (float)(DateTime.Now - reloj).TotalSeconds;
            if (Scene == "Menu")
            {
                Menu(line);
            }
            else
            {
                // Each line also presses Return as the character '\r', which Frame casts to
                // KeyCode 13, Unity's value for Return.
                Frame(line + "\r");
            }
        }
    }

    public static void LoadScene(string name)
    {
        Scene = name;
        GameObject.Scene.RemoveAll(g => !g.Kept);
        scripts.RemoveAll(s => !GameObject.Scene.Contains(s.gameObject));

        switch (name)
        {
            case "Titulo":
                Attach<LevelMenu>("Main Camera");
                new GameObject("Informacion").AddComponent<GUIText>();
                Attach<CargaNivel>("Scenario");
                break;
            case "Escena1Laberinto":
                Attach<FollowPlayer>("Main Camera");
                GameObject.CreatePrimitive(PrimitiveType.Sphere).name = "PersonajeSphere";
                break;
        }

        // A frame with no keys runs Start of the scripts just attached, so the scene is built
        // before Draw prints it.
        Frame("");
        Draw();
        if (name == "Menu")
        {
            Console.WriteLine(PREGUNTA);
        }
    }

    // El script del Menu no esta entre los del juego: el host hace su parte
    public static void Menu(string line)
    {
        var parts = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        int n;
        // Needs exactly two words, and the second is matched case-insensitively against the
        // LevelType names; "2 hard" is accepted and becomes maze index 1.
        var dificultad = parts.Length == 2 ? Array.FindIndex(Enum.GetNames(typeof(Global.LevelType)),
            s => s.Equals(parts[1], StringComparison.OrdinalIgnoreCase)) : -1;

        // dificultad is tested first, so an empty or one-word line fails before parts[0] is read.
        if (dificultad < 0 || !int.TryParse(parts[0], out n) || n < 1 || n > 6)
        {
            Console.WriteLine(PREGUNTA);
            return;
        }

        Global.CargaEscenario(n - 1, (Global.LevelType)dificultad, Global.StatusType.Restart);
        EndFrame();
    }

    public static void Frame(string keys)
    {
        // Keys count only for this frame and are lowercased, so "P" becomes 'p', which is 112,
        // KeyCode.P; repeated keys collapse in the set.
        Input.Down.Clear();
        foreach (var c in keys.ToLowerInvariant())
        {
            Input.Down.Add((KeyCode)c);
        }

        // nuevos is copied and cleared before Start runs, so scripts attached during Start or
        // Update wait for the next frame's Start.
        var inicio = nuevos.ToList();
        nuevos.Clear();
        scripts.AddRange(inicio);
        inicio.ForEach(s => Call(s, "Start"));
        scripts.ToList().ForEach(s => Call(s, "Update"));

        EndFrame();
    }

    private static void EndFrame()
    {
        Console.WriteLine("[{0}] {1} {2} Laberinto:{3} camara {4} jugador {5} tiles {6}", Scene, Global.GameStatus,
            Global.Level, Global.iLaberinto, Position("Main Camera"), Position("PersonajeSphere"), Tiles().Count);

        // Cleared before LoadScene because LoadScene runs its own frame, which ends here again and
        // would otherwise reload the same scene without end.
        var level = Application.LevelToLoad;
        Application.LevelToLoad = null;
        if (level != null)
        {
            LoadScene(level);
        }
    }

    private static void Attach<T>(string name) where T : MonoBehaviour, new()
    {
        nuevos.Add(new GameObject(name).AddComponent<T>());
    }

    // Como en Unity: la excepcion de un script se registra y el frame sigue
    private static void Call(MonoBehaviour script, string method)
    {
        try
        {
            // Only non-public instance methods are looked up, so each script attached here must
            // declare Start and Update that way.
            script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(script, null);
        }
        catch (TargetInvocationException ex)
        {
            // Exceptions thrown inside the script arrive wrapped; the inner one is logged as its
            // type name and message.
            Debug.Log(ex.InnerException.GetType().Name + ": " + ex.InnerException.Message);
        }
    }

    private static string Position(string name)
    {
        var go = GameObject.Find(name);
        return go == null ? "-" : go.transform.position.ToString();
    }

    private static List<GameObject> Tiles()
    {
        // A tile is an object whose renderer has a material; the player sphere has none and is not
        // counted.
        return GameObject.Scene.FindAll(g => g.renderer != null && g.renderer.material != null);
    }

    // Lo que pinta el renderer, visto desde arriba: una fila por z, una columna por x
    private static void Draw()
    {
        foreach (var go in GameObject.Scene.Where(g => g.guiText != null))
        {
            Console.WriteLine(go.guiText.text);
        }

        var tiles = Tiles();
        tiles.AddRange(GameObject.Scene.Where(g => g.name == "PersonajeSphere"));
        if (tiles.Count == 0)
        {
            return;
        }

        // Tiles lie at x = -column and z = row, so x is zero or less; a minimum x of -9 gives rows
        // 10 characters wide.
        var width = 1 - (int)tiles.Min(g => g.transform.position.x);
        var rows = Enumerable.Range(0, (int)tiles.Max(g => g.transform.position.z) + 1)
            .Select(z => new string(' ', width).ToCharArray()).ToArray();
        // The sphere comes last and overwrites the tile under it; tiles print by the first letter
        // of the material name (B as #, T as ., W as ~, S as S), and the sphere prints as o.
        foreach (var go in tiles)
        {
            var p = go.transform.position;
            rows[(int)p.z][-(int)p.x] = go.renderer.material == null ? 'o' : "#.~S"["BTWS".IndexOf(go.renderer.material.name[0])];
        }
        foreach (var row in rows)
        {
            Console.WriteLine(new string(row));
        }
    }
}
