/*
 * Pans the wallpaper camera to a horizontal offset between 0 and 1 and answers touch and scene
 * queries from the Android side. When the screen width changes, the pan limit is recomputed from
 * the aspect ratio and the camera target rebuilt from the stored offset, and FixedUpdate eases the
 * camera toward it. shootRay turns a touch into a raycast that, on the clock collider, calls into
 * Java.
 */
using UnityEngine;
using System.Collections.Generic;

public class WallController : MonoBehaviour {

    private int currentScreenWidth;
    private float bound;
    private float camSpeed = 0.1f;

    private Camera mCamera;
    private GameObject bgModel;

    //string-index
    private static Dictionary<string, int> av = null;

    //sky
    private GameObject sky_afternoon;
    private GameObject sky_day;
    private GameObject sky_night;

    //background texture
    private Texture2D bgCenter;
    private Texture2D bgSide;
    private Texture2D midground;
    private Texture2D foreground;
    private Texture2D light;
    private GameObject particle;

    private const int WEATHER_SUNNY = 0;
    private const int WEATHER_CLOUD = 1;
    private const int WEATHER_SNOW = 2;
    private const int WEATHER_RAIN = 3;

    /// <summary>
    /// cameraDest is the camera's target x; cOffset is the 0–1 offset it came from, kept so a width
    /// change can rebuild it.
    /// </summary>
    private float cameraDest;
    private float cOffset = 0.5f;

    // Use this for initialization
    void Start() {
        mCamera = Camera.mainCamera;
        bgModel = GameObject.Find("background");
        sky_day = GameObject.Find("sky_day");
        sky_night = GameObject.Find("sky_night");
        sky_afternoon = GameObject.Find("sky_afternoon");

        resetBounds();
    }

    void FixedUpdate() {
        resetBoundAndCamera();

        // A 0.1 lerp each fixed step covers a tenth of the remaining distance, easing in without
        // overshoot.
        mCamera.transform.position = Vector3.Lerp(mCamera.transform.position, new Vector3(cameraDest, 0f, 0f), camSpeed);
    }

    void calculateBounds() {
        // Wider screens get a smaller pan limit: at 1080×1920, 0.5625 × 3.3999 ≈ 1.912, so bound ≈
        // 6.932.
        bound = 8.8446f - (float)Screen.width / Screen.height * 3.3999f;
    }

    void callAndroid(string method) {
        AndroidJavaClass jc = new AndroidJavaClass("com.weltelix.medievallive.Medieval_lwp");

        if (jc == null) {
            print("jc is null");
        }
        // Calls the named no-argument method on the Java class's static wallInstance object.
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("wallInstance");

        jo.Call(method);
    }

    void changeScene(string s) {
        int weather = getWeather();
        string season = getSeason();
        string winterSpring = season.Equals("winter") ? "winter" : "spring";

        string time = getDaytime();

        // With automatic switching off (pref 0), saved season and daytime replace the clock-based
        // ones; weather always comes from preferences.
        if (PlayerPrefs.GetInt("autoSceneSwitch", 1) == 0) {
            season = PlayerPrefs.GetString("prefSeason", "winter");
            winterSpring = season.Equals("winter") ? "winter" : "spring";
            time = PlayerPrefs.GetString("prefDaytime", "night");
        }

        print("season: " + season + ", weather: " + weather + ", daytime: " + time + ", autochange: " + PlayerPrefs.GetInt("autoSceneSwitch", 1));
    }

    string getDaytime() {
        int hour = System.DateTime.Now.Hour;

        // Hours 0–4 and 18–23 are night, 5–15 day, leaving 16 and 17 as afternoon.
        if (hour <= 4 || hour >= 18) { //night
            return "night";
        } else if (hour >= 5 && hour <= 15) { //day
            return "day";
        } else {    //afternoon : 4-6pm
            return "afternoon";
        }
    }

    int getWeather() {
        // A non-numeric stored string makes int.Parse throw.
        return int.Parse(PlayerPrefs.GetString("prefWeather", "0"));
    }

    string getSeason() {
        int month = System.DateTime.Today.Month;
        // March to August give spring, September to November autumn, any other month winter.
        switch (month) {
            case 3:
            case 4:
            case 5:
                return "spring";
            case 6:
            case 7:
            case 8:
                return "spring";
            case 9:
            case 10:
            case 11:
                return "autumn";
        }
        return "winter";
    }

    void printChildNames(string goName) {
        GameObject obj = GameObject.Find(goName);

        for (int i = 0; i < obj.transform.GetChildCount(); i++) {
            print(i + ": " + obj.transform.GetChild(i).name);
        }
    }

    void printPref(string key) {
        print(PlayerPrefs.GetString(key, "nothing match key"));
    }

    void resetBg() {
    }

    void resetBounds() {
        //reset side background
        if (bgModel != null) {
            // Children 11 and 12 must exist with a MeshFilter; their mesh bounds, which decide
            // visibility, are overwritten.
            Mesh mesh_center = bgModel.transform.GetChild(11).GetComponent<MeshFilter>().mesh;
            Mesh mesh_side = bgModel.transform.GetChild(12).GetComponent<MeshFilter>().mesh;

            mesh_center.bounds = new Bounds(new Vector3(0, 3f, -1f), new Vector3(0, 0, 0));
            mesh_side.bounds = new Bounds(new Vector3(0f, 1f, -2f), new Vector3(8, 0, 0));
        }
    }

    void resetBoundAndCamera() {
        // currentScreenWidth starts at 0, so the first fixed step also computes bound and target.
        if (currentScreenWidth != Screen.width) {
            currentScreenWidth = Screen.width;
            calculateBounds();
            resetCameraPosition(cOffset);
        }
    }

    void resetCameraPosition(float position) {
        cOffset = position;
        // Maps offset 0–1 to -bound through +bound: 0.5 gives 0, and 0.75 with bound 6.932 gives
        // 3.466.
        cameraDest = (position - 0.5f) * 2f * bound;
    }

    void resetCameraPosition(string position) {
        cOffset = float.Parse(position);
        cameraDest = (cOffset - 0.5f) * 2f * bound;
    }

    //call from LWP inputListener
    public void shootRay(string pPosition) {
        print("shootray called");
        string[] pos = pPosition.Split(',');
        // Y is flipped because the incoming "x,y" counts from the top while Unity screen points
        // count from the bottom.
        Vector3 v = new Vector3(float.Parse(pos[0]), Screen.height - float.Parse(pos[1]), 0);
        Ray ray = mCamera.ScreenPointToRay(v);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit)) {
            string goName = hit.collider.name;
            if (goName.Equals("clock_collider")) {
                print("collider hit\t" + hit.collider.name);
                callAndroid("startAlarmIntent");
            }
        }
    }

    void setParticle(int p) {
        switch (p) {
            case 0:
                particle = (GameObject)Resources.Load("RainParticle");
                break;
            case 1:
                particle = (GameObject)Resources.Load("SnowParticle");
                break;
            case 2:
                particle = (GameObject)Resources.Load("LeafParticle");
                break;
            case 3:
                particle = (GameObject)Resources.Load("FlowerParticle");
                break;
            default:
                particle = null;
                break;
        }
        // Releases assets no longer referenced, such as a previously loaded particle prefab.
        Resources.UnloadUnusedAssets();
    }
}
