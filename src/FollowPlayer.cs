using UnityEngine;

public class FollowPlayer : MonoBehaviour
{
    // Use this for initialization    
    void Start()
    {

	}
    
    // Update is called once per frame
    void Update()
    {
        // Only on Hard while playing does the camera track the player. For example, an initial
        // height of 7 gives about 2.33. In every other state it snaps back to the initial position
        // each frame.
        if (Global.Level == Global.LevelType.Hard && Global.GameStatus == Global.StatusType.Play)
        {
            var goPlayer = GameObject.Find("PersonajeSphere");
            var vPlayerPosition = goPlayer.transform.position;

            var CameraPosition = this.transform.position;

            CameraPosition.x = vPlayerPosition.x;
            CameraPosition.z = vPlayerPosition.z;
            //Fijo la altura de la cámara como 1/3 de la altura inicial
            CameraPosition.y = (Global.InitialCamPosition.y / 3);

            this.transform.position = CameraPosition;
            Global.ActualCamPosition = CameraPosition;
        }
        else
        {
            // Sólo me muestra la cámara
            this.transform.position = Global.InitialCamPosition;
        }
	}
}
