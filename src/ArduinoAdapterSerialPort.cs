/*
 * Declares a Unity component class that has no members and no behavior.
 */
using UnityEngine;

public class ArduinoAdapterSerialPort : MonoBehaviour
{
}
