using UnityEngine;

/// <summary>
/// Builds the maze from a text resource where each character is one tile. It also sets the start
/// and end points, the camera start and the Medium-level minimum time.
/// </summary>
public class CargaNivel : MonoBehaviour
{
    const string DIREC_LABERINTOS = "Laberintos/";
    private string sLog;
    public static string LaberintoTxt { get; set; }

    public int XBricks { get; private set; }
    public int ZBricks { get; private set; }

    public static Vector3 START { get; set; }
    public static Vector3 END { get; set; }
    public static bool bCargado { get; set; }
    public static int iLaberinto { get; set; }
   
    // Use this for initialization
    void Start()
    {
        bCargado = false;
        iLaberinto = Global.iLaberinto;
       
        // CargaEscenario raises this event before the maze scene loads, so only an instance
        // already alive gets it. Otherwise Update builds the map because LevelStatus is New.
        Global.IsLevelLoaded += new System.EventHandler(Global_IsLevelLoaded);

       
        Debug.Log("Carga Nivel Start - Laberinto:"+Global.iLaberinto);
    }

    void Global_IsLevelLoaded(object sender, System.EventArgs e)
    {
        try
        {
            if (e is LoadLevelEventArgs)
            {
                LoadLevelEventArgs ev = e as LoadLevelEventArgs;

                LoadLevel(ev.iLaberinto);

                Debug.Log("Carga Nivel Level Loaded - Laberinto:" + ev.iLaberinto);

                // Cambio la propiedad de nivel a loaded
                // para que no genere mas eventos
                Global.LevelStatus = Global.LevelStatusType.Loaded;
            }
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex.Message);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // New is a one-shot trigger. Setting it to Loaded keeps the map from being rebuilt every
        // frame.
        if (Global.LevelStatus == Global.LevelStatusType.New)
        {
            LoadLevel(Global.iLaberinto);
            Global.LevelStatus = Global.LevelStatusType.Loaded;
            sLog = string.Format ("Level Status: {0}, Dificultad: {1}, Laberinto: {2}", 
		                      Global.LevelStatus, Global.Level, Global.iLaberinto);
		}
		
        // La llamada a Global.update sólo verifica que la tecla sea pausa
        Global.Update();

        sLog = string.Format("Movimiento: {0}, Menu: {1}, Dificultad: {2}, Laberinto: {3}"
                             , "Select", 0, Global.Level, Global.iLaberinto);

        Debug.Log(sLog);
    }

    #region Metodos

    public void LoadLevel(int iLaberinto)
    {
        try
        {
            // Only indexes -1 to 5 are mapped. Any other value leaves the static LaberintoTxt as
            // it was, so the last named maze is built again.
            switch (iLaberinto)
            {
                case -1:
                    LaberintoTxt = "Titulo";
                    break;
                case 0:
                    LaberintoTxt = "Laberinto1";
                    break;
                case 1:
                    LaberintoTxt = "Laberinto2";
                    break;
                case 2:
                    LaberintoTxt = "Laberinto3";
                    break;
                case 3:
                    LaberintoTxt = "Laberinto4";
                    break;
                case 4:
                    LaberintoTxt = "Laberinto5";
                    break;
                case 5:
                    LaberintoTxt = "Laberinto6";
                    break;

                default:
                    break;
            }
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex.Message + " " + LaberintoTxt);
        }
        // This call is outside the try, so errors while building the map reach the caller.
        CreateMap(LaberintoTxt);

        InitCameraPosition();

        Debug.Log("Laberinto:" + Global.iLaberinto);

    }

    public void CreateMap(string sResourceName)
    {

        // Posicion inical de los tiles
        var X = 0.0f;
        var Z = 0.0f;

        var XPos = X;
        var XCount = 0;
        var ZCount = 0;

        var mapFile = Instantiate(Resources.Load(DIREC_LABERINTOS + sResourceName)) as TextAsset;
        var mapFileData = mapFile.text;

        if (mapFileData == null || mapFileData.Length == 0)
        {
            Debug.Log("No existe el recurso Laberinto. DataPath: Resources/Laberintos/" + sResourceName);
            return;
        }

        // Splits on '\n' only. A trailing newline gives an empty last line, which still counts in
        // ZBricks and advances Z.
        string[] lines = mapFileData.Split("\n"[0]);

        // Recorro todas las lineas y busco el caracter "\n" 
        if (lines.Length > 0 && lines[0].Length > 0)
        {
            string ch = lines[0];
            // This removes the two-character text backslash-n, not a line break. XBricks is the
            // length of the first line only.
            ch = ch.Replace(@"\n", string.Empty);
            this.XBricks = ch.Length;
            this.ZBricks = lines.Length;
        }

        #region General

        // Column i maps to X = -i and row r (from 0) maps to Z = r. For example, the fourth
        // character of the third line lands at (-3, y, 2). Tile names use ZCount, which starts at
        // 1.
        foreach (var mapLine in lines)
        {
            ZCount++;

            for (int i = 0; i < mapLine.Length; i++)
            {
                var tile = mapLine[i].ToString();

                switch (tile)
                {
                    case "X":
                        CreateTile("Tile-" + i.ToString() + ":" + ZCount.ToString(), "Tile", "Prefabs/CubeTile", "Material/Brick", new Vector3(X, 0, Z));                        
                        break;
                    case ".":
                        CreateTile("Tile-" + i.ToString() + ":" + ZCount.ToString(), "Tile", "Prefabs/CubeTile", "Material/Terrain", new Vector3(X, -0.5f, Z));
                        break;
                    case "D":
                        // Esta es la variable que ayuda a definir la velocidad según la dificultad
                        CreateTile("Tile-" + i.ToString() + ":" + ZCount.ToString(), "Tile", "Prefabs/CubeTile", "Material/Terrain", new Vector3(X, -0.5f, Z));                        
                        // Counts only 'D' tiles. That count drives MinTime below.
                        XCount++;
                        break;
                    case " ":
                        CreateTile("Tile-" + i.ToString() + ":" + ZCount.ToString(), "Tile", "Prefabs/CubeTile", "Material/Water", new Vector3(X, 0, Z));
                        break;
                    case "I":
                        START = new Vector3(X, -0.5f, Z);
                        CreateTile("START", "Tile", "Prefabs/CubeTile", "Material/Sand", START);
                        
                        // Needs an object named PersonajeSphere in the scene. The player sits at y
                        // 0 above the -0.5 start tile. If there are several 'I' tiles, the last
                        // one wins.
                        GameObject player = GameObject.Find("PersonajeSphere");
                        player.transform.position = new Vector3(X, 0, Z); 
                        
                        break;
                    case "F":
                        END = new Vector3(X, -0.5f, Z);
                        CreateTile("END", "Tile", "Prefabs/CubeTile", "Material/Sand", END);

                        break;
                    default:
                        break;
                }

                // Avanzo por el eje X
                X--;
            }
            // Avanzo por el eje Z
            Z++;

            // Reinicio el valor de X para cada linea ya leida
			X = XPos;
        }

        #endregion

        #region MedioDificil
        if (Global.Level == Global.LevelType.Medium)
        {
            // D/3 uses integer division. With 10 'D' tiles, (10 + 3) / 5 = 2.6. Other levels get
            // 0.
            Global.MinTime = (XCount + (XCount / 3)) / 5.0f;
        }
        else
        {
            Global.MinTime = 0.0f;
        }
        #endregion
    }

    /// <summary>
    /// "Tile" and any unknown sObject both instantiate the prefab at sObjectResourcePath. Sphere
    /// and Cube ignore that path.
    /// </summary>
    private void CreateTile(string Name, string sObject, string sObjectResourcePath, string sMatPath, Vector3 Position)
    {
        GameObject goT;

        switch (sObject)
        {
            case "Tile":
                goT = Instantiate(Resources.Load(sObjectResourcePath, typeof(GameObject))) as GameObject;
                break;
            case "Sphere":
                goT = GameObject.CreatePrimitive(PrimitiveType.Sphere);
                break;
            case "Cube":
                goT = GameObject.CreatePrimitive(PrimitiveType.Cube);
                break;

            default:
                goT = Instantiate(Resources.Load(sObjectResourcePath, typeof(GameObject))) as GameObject;
                break;
        }

        goT.name = Name;
        goT.renderer.material = Resources.Load(sMatPath, typeof(Material)) as Material;

        goT.transform.position = Position;

    }

    public void InitCameraPosition()
    {
        // Integer halves of the grid. 15 x 10 bricks gives (-7, 7, 5). X is negative because
        // columns run toward -X.
        Global.ActualCamPosition = Global.InitialCamPosition = new Vector3(-1 * (this.XBricks / 2), (this.XBricks / 2), this.ZBricks / 2);
    }


    #endregion

    
}
