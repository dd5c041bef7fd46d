/*
 * Declares an empty singleton class that holds no state or behavior.
 */
using UnityEngine;

public class OS_PlayerData : SingleClass<OS_PlayerData>
{
}
