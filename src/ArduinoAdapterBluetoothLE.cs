#if UNITY_IOS || UNITY_ANDROID
using UnityEngine;
using System;
using System.Text;
using UnityEngine.UI;

public class ArduinoAdapterBluetoothLE : MonoBehaviour
{
    public string deviceName = "solleviaAPP";
    public string _serviceUUID = "FFF0";
    public string _readCharacteristicUUID = "FFF4";
    public string _writeCharacteristicUUID = "FFF1";

    bool _connecting;
    string _connectedID;
    public bool Connected;

    private string foundDeviceName;
    private string foundDeviceAddress;

    private StringBuilder buffer = new StringBuilder();
    private string text = "Status:\n";

    private float lastDataTime;

    private void OnEnable()
    {
    }

    public void InitSingleton()
    {
        print("Init Bluetooth LE");
        Connected = false;
        Connect();
        buffer = new StringBuilder();
    }

    private void DisableSingleton()
    {
        Disconnect((str) => { });
        BluetoothLEHardwareInterface.StopScan();
        BluetoothLEHardwareInterface.DeInitialize(() => { });
    }

    private void Disconnect(Action<string> action)
    {
        BluetoothLEHardwareInterface.DisconnectPeripheral(_connectedID, action);
        if (ArduinoController.Instance)
        {
            ArduinoController.Instance.lastSensorType = ArduinoController.SensorType.Unknown;
        }
    }

    private string FullUUID(string uuid)
    {
        return "0000" + uuid + "-0000-1000-8000-00805f9b34fb";
    }

    private bool IsEqual(string uuid1, string uuid2)
    {
        if (uuid1.Length == 4)
        {
            uuid1 = FullUUID(uuid1);
        }
        if (uuid2.Length == 4)
        {
            uuid2 = FullUUID(uuid2);
        }

        return (uuid1.ToUpper().CompareTo(uuid2.ToUpper()) == 0);
    }

    public void Connect()
    {
        BluetoothLEHardwareInterface.Initialize(true, false, () =>
        {
            log("Bluetooth LE Initialized.");
            ScanForDevice();

        }, (error) =>
        {
            
            log("Bluetooth LE Init Error: " + error);

        });

    }

    static byte[] GetBytes(string str)
    {
        byte[] bytes = new byte[str.Length * sizeof(char)];
        System.Buffer.BlockCopy(str.ToCharArray(), 0, bytes, 0, bytes.Length);
        return bytes;
    }

    static string GetString(byte[] bytes)
    {
        char[] chars = new char[bytes.Length / sizeof(char)];
        System.Buffer.BlockCopy(bytes, 0, chars, 0, bytes.Length);
        return new string(chars);
    }

    public static string ByteArrayToStringHex(byte[] ba)
    {
        StringBuilder hex = new StringBuilder(ba.Length * 2);
        foreach (byte b in ba)
            hex.AppendFormat("{0:x2}", b);
        return hex.ToString();
    }

    private void ScanForDevice()
    {
        BluetoothLEHardwareInterface.ScanForPeripheralsWithServices(null, (address, name) =>
        {
            string deviceName = name.TrimEnd('\r', '\n', (char)0x05, (char)0x12);
            log("Found device " + address + "  " + deviceName);
            if (deviceName == this.deviceName)
            {
                log("Correct device found.");
                BluetoothLEHardwareInterface.StopScan();
                foundDeviceName = name;
                foundDeviceAddress = address;
                ConnectToDevice();
            }
        }, null);

    }

    private void ConnectToDevice()
    {
        if (_connecting)
        {
            return;
        }
        if (Connected)
        {
            Disconnect((Address) =>
            {
                Connected = false;
            });
            return;
        }

        _connecting = true;
        log("Trying to Connect...");
        BluetoothLEHardwareInterface.ConnectToPeripheral(foundDeviceAddress, (address) =>
        {
            log("Connected to " + address);
        }, (address, serviceUUID) =>
        {

        }, (address, serviceUUID, characteristicUUID) => {

            if (IsEqual(serviceUUID, _serviceUUID))
            {

                _connectedID = address;
                Connected = true;
                if (ArduinoController.Instance)
                {
                    ArduinoController.Instance.lastSensorType = ArduinoController.SensorType.Unknown;
                }
                PlayerPrefs.SetInt("Controller", 1);
                PlayerPrefs.Save();

                // stop asking for more devices
                _connecting = false;


                // read characteristic
                if (IsEqual(characteristicUUID, _readCharacteristicUUID))
                {
                    log("Read Characteristic found " + characteristicUUID);
                    BluetoothLEHardwareInterface.SubscribeCharacteristicWithDeviceAddress(_connectedID, _serviceUUID, _readCharacteristicUUID, (deviceAddress, notification) =>
                    {
                        log("Action Notify " + notification);

                        if (deviceAddress.CompareTo(_connectedID) == 0)
                        {
                            log("Action Notify Correct ID " + notification);
                        }
                    }, (deviceAddress, characteristic, data) => {

                        if (deviceAddress.CompareTo(_connectedID) == 0 && IsEqual(characteristicUUID, _readCharacteristicUUID))
                        {
                            var str = System.Text.Encoding.ASCII.GetString(data);

                            buffer.Append(str);
                            
                            var locBuffer = buffer.ToString();

                            if (locBuffer.Contains("{") && locBuffer.Contains("}") && locBuffer.LastIndexOf('{') < locBuffer.LastIndexOf('}'))
                            {
                                var source = buffer.ToString();

                                Debug.Log("BUFFER: " + source);

                                source = source.Substring(source.LastIndexOf('{'));
                                
                                var json = source.Substring(0, source.LastIndexOf('}') + 1);
                                
                                //Reset Buffer and only leave the rest of the string
                                source = source.Substring(source.LastIndexOf('}') + 1);


                                lastDataTime = Time.time;

                                ArduinoController.Instance.ParseJson(json);

                                buffer = new StringBuilder(source);

                            }

                        }
                    });

                }
                else if (IsEqual(characteristicUUID, _writeCharacteristicUUID))
                {
                    log("Write Characteristic found " + characteristicUUID);
                }
            }
        }, (disconnectedAddress) => {
            log("Disconnect.");
            Connected = false;
            _connecting = false;
            ScanForDevice();
        });
    }

    // add entry to log
    private void log(string msg)
    {
        Debug.Log(msg);
        text = text + msg + "\n";
    }

    private void Update()

    {
        if (Connected && PlayerPrefs.GetInt("Controller", 0) != 1)
        {
            PlayerPrefs.SetInt("Controller", 1);
            PlayerPrefs.Save();
        }
    }

    public bool ConnectedAndReceiving() {
        return Connected && Time.time < lastDataTime + 3;
    }
    
}
#endif
