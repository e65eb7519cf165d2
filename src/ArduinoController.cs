#if UNITY_IOS || UNITY_ANDROID || UNITY_STANDALONE_OSX

using UnityEngine;
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class ArduinoController : MonoBehaviour
{
    public enum SensorType
    {
        None,
        Kelvin,
        Newton,
        Lumen,
        Dezibel,
        Unknown
    }
        
    public static ArduinoController Instance;
    public playerMovement player;

    //Toggles
    public Toggle max;
    public Toggle lily;
    public Toggle newton;
    public Toggle kelvin;
    public Toggle lumen;
    public Toggle dezibel;

    public string id = string.Empty;

    public Hashtable cache = new Hashtable();

    UIManager uiManager;

    //Buttons
    bool left;
    public bool right;

    //Sensoric
    public float sensor;

    //List for smoothing/averaging
    public List<float> lastSensorValue = new List<float>();
    public int lastSensorValuesUsed = 10;

    //Number representing where the player is currently at on screen (1 means in the middle of the screen and 3 means right screen)
    public int encoder;

    //Movement speed for changeing the value of the 'placementValue'
    public float movementDuration = 0.5f;

    //amount of smoothing during directionchange
    public float smoothing = 0.5f;

    public List<int> lastEncoderValues = new List<int>();
    public int lastEncoderValuesUsed = 500;

    //neutralEncoderSensitivity
    public float neutralEncoder;

    //Different Sensor States
    public bool heat;
    public bool motion;
    public bool light;
    public bool noise;

    //Current Sensor Type that will be checked
    public SensorType sensorType;

    float lastEncoderTime;
    //Last used Sensor Type
    public SensorType lastSensorType = SensorType.Unknown;

    bool lastRight, lastHeat, lastMotion, lastLight, lastNoise;
    float lastHeatTime, lastMotionTime, lastLightTime, lastNoiseTime; 

    bool controllerMoved;

    float lastCacheUpdateTime;
    private int lastEncoder = int.MaxValue;

    public float baseSensorValue;
    public string lastId;
    public bool lastEncLeft;
    public bool lastEncRight;
    public float encoderSens = 2;

    float lastPlayerCheckTime;

    Transform find(Transform t, string name)
    {
        if (!t)
            return null;

        if (t.name == name)
            return t;

        for (int i = 0; i < t.childCount; i++)
        {
            Transform child = t.GetChild(i);
            Transform wanted = find(child, name);

            if (wanted)
                return wanted;
        }

        return null;
    }
    Toggle FindToggle(string name)
    {

        GameObject play = GameObject.Find("Play_UI");

        if (!play)
            return null;


        Transform temp = find(play.transform, name);
        if (temp)
        {
            return temp.GetComponent<Toggle>();
        }
        return null;
    }

    void OnEnable()
    {
        if (Instance && Instance != this)
        {
            Instance.gameObject.SendMessage("UpdateSingleton", SendMessageOptions.DontRequireReceiver);
            Destroy(gameObject);
            return;
        }
        //Set singleton
        Instance = this;
        DontDestroyOnLoad(gameObject);
        gameObject.SendMessage("InitSingleton", SendMessageOptions.DontRequireReceiver);
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        UpdateSingleton();

    }

    public void UpdateSingleton()
    {
        uiManager = GameObject.Find("UIManager") ? GameObject.Find("UIManager").GetComponent<UIManager>() : null;

        if (!max)
        {
            max = FindToggle("01_PlayerMax_new");
        }

        if (!lily)
        {
            lily = FindToggle("01_PlayerLily_new");
        }

        if (!newton)
        {
            newton = FindToggle("02_Newton_new");
        }

        if (!kelvin)
        {
            kelvin = FindToggle("05_Kelvin_new");
        }

        if (!dezibel)
        {
            dezibel = FindToggle("02_Dezibel_new");
        }

        if (!lumen)
        {
            lumen = FindToggle("02_Lumen_new");
        }

        if (!player)
        {
            player = FindObjectOfType<playerMovement>();
        }
    }

    void OnDisable()
    {
        if (Instance == this)
        {
            gameObject.SendMessage("DisableSingleton", SendMessageOptions.DontRequireReceiver);
            Instance = null;
        }
    }


    public void ParseJson(string data)
    {
        if (String.IsNullOrEmpty(data))
            return;

        Debug.Log("Data: " + data);
        var json = NGUIJson.jsonDecode(data) as Hashtable;
        if (json == null)
            return;

        foreach (var o in json.Keys)
        {

            if (cache.ContainsKey(o))
            {
                cache[o] = json[o].ToString();
            }
            else
            {
                cache.Add(o, json[o].ToString());
            }

            lastCacheUpdateTime = Time.time;

        }
    }

	void Update ()
    {
        if (Time.time > lastCacheUpdateTime + 3) {
            cache.Clear();
        }

        //UI Manager
        if (!player && Time.time > lastPlayerCheckTime + 3)
        {
            UpdateSingleton();
            lastPlayerCheckTime = Time.time;
        }

        //BUTTONS
        left = false;
        right = false;

        //MOVEMENT
        encoder = 0;

        //SENSORS
        sensor = 0;

        motion = false;
        noise = false;
        heat = false;
        light = false;

        //CURRENT SENSOR
        sensorType = SensorType.None;
        id = "nothing";
        //get button data from each button
        //left button
        if (cache.ContainsKey("Links"))
        {
            left = int.Parse(cache["Links"].ToString()) == 0;
        }
        //right button
        if (cache.ContainsKey("rechts"))
        {
            right = int.Parse(cache["rechts"].ToString()) == 0;
        }


        //left button
        if (cache.ContainsKey("left button"))
        {
            left = cache["left button"].ToString().Equals("pressed");
        }
        //right button
        if (cache.ContainsKey("right button"))
        {
            right = cache["right button"].ToString().Equals("pressed");
        }

        //IF SENSOR IS CONNECTED______________________________________________

        if(cache.ContainsKey("ID"))
        {
            sensor = int.Parse(cache["Sensor"].ToString());

            //MOVEMENT SENSOR DATA
            encoder = int.Parse(cache["Encoder"].ToString());

            if (encoder > 32000)
                encoder = encoder - 65536;

            //BOOL SENSOR DATA

            motion = false;
            noise = false;
            heat = false;
            light = false;

            id = cache["ID"].ToString();

            //SMOOTHING - START
            if (id != lastId)
            {
                lastSensorValue = new List<float>();
                lastId = id;
            }

            //Use local list for collecting all Sensor Values (no cache), always amount of lastSensorValuesUsed


            if (lastSensorValue.Count < lastSensorValuesUsed)
            {
                lastSensorValue.Add(sensor);
            }
            //SMOOTHING - END



            if ( id == "movement")
            {
                baseSensorValue = 40;
                motion = sensor - baseSensorValue > 10;
                //Current Sensor
                sensorType = SensorType.Newton;
            }

            if (id == "light")
            {
                baseSensorValue = 40;
                light = sensor - baseSensorValue > 10;
                //Current Sensor
                sensorType = SensorType.Lumen;
            }

            if (id == "temperature")
            {
                baseSensorValue = 40;
                heat = sensor - baseSensorValue > 10;
                //Current Sensor
                sensorType = SensorType.Kelvin;
            }

            if (id == "volume")
            {
                baseSensorValue = 40;
                noise = sensor - baseSensorValue > 10;
                sensorType = SensorType.Dezibel;
            }

            if (id == "nothing")
            {
                //Disable sensors
                motion = false;
                noise = false;
                heat = false;
                light = false;
                sensorType = SensorType.None;
            }

        }



     
        //MAKE SENSOR DATA CALLS

        if (player != null && !playerMovement.isGameOver)
        {
            //Left Button == Jump
            if (left && playerMovement.currPlayer == playerMovement.playerType.character) { player.jump(); }

        //Right Button is 0 and has '1' when being unpressed
        if (right !=  lastRight && right && playerMovement.currPlayer == playerMovement.playerType.character) { player.actionButton(); }

            //Heat
            if (heat && !lastHeat &&  Time.time > lastHeatTime + 1) { player.actionButton(); lastHeatTime = Time.time; }

            //Movement
        if (motion && !lastMotion && Time.time > lastMotionTime + 1) { player.actionButton(); lastMotionTime = Time.time; }

            //Light
        if (light && !lastLight && Time.time > lastLightTime + 1) { player.actionButton(); lastLightTime = Time.time; }

            //Noise
        if (noise && !lastNoise && Time.time > lastNoiseTime + 1) { player.actionButton(); lastNoiseTime = Time.time; }

            lastRight = right;
            lastHeat = heat; lastMotion = motion; lastLight = light; lastNoise = noise;

            //Map movement to main menu

            neutralEncoder = 0;
            encoderSens = 1;
            bool encLeft = encoder <= neutralEncoder - encoderSens;
            bool encRight = encoder >= neutralEncoder + encoderSens;
            if (encLeft && !lastEncLeft)
            {
                uiManager.leftArrowOnEnter();
                uiManager.leftArrowOnDown();
            }
            if (!encLeft && lastEncLeft)
            {
                uiManager.leftArrowOnExit();
                uiManager.leftArrowOnUp();
            }
            if (encRight && !lastEncRight)
            {
                uiManager.rightArrowOnEnter();
                uiManager.rightArrowOnDown();
            }
            if (!encRight && lastEncRight)
            {
                uiManager.rightArrowOnExit();
                uiManager.rightArrowOnUp();
            }
            lastEncLeft = encLeft;
            lastEncRight = encRight;
        }

        //Only do something when the sensor gets switched
        if (lastSensorType != sensorType)
        {
            lastSensorType = sensorType;

            if (sensorType == SensorType.None)
            {
                if(max) { pressToggle (max); }
                if(lily) { pressToggle (lily); }
            }

            if(kelvin && sensorType == SensorType.Kelvin) { pressToggle(kelvin); }
            if(newton && sensorType == SensorType.Newton) { pressToggle(newton); }
            if(lumen && sensorType == SensorType.Lumen) { pressToggle(lumen); }
            if(dezibel && sensorType == SensorType.Dezibel) { pressToggle(dezibel); }

        }

    }

    void pressToggle(Toggle toggle)
    {
        if (!toggle) {
            return;
        }
        //press toggle
        CanvasGroup cg = toggle.group.GetComponent<CanvasGroup>();
        if (cg) { cg.interactable = true; }
        toggle.OnPointerClick(new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current));
        if (cg) { cg.interactable = false; }
    }

}
#endif
