/*
 * Declares an empty class with no members, fields or behaviour.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;


public class GeneralSharingiOSBridge
{
}
