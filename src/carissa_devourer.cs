/*
 * On start, passes "carissa_devourer", "h_carissaenemy" and 1 to ScriptShadows.set_owner.
 */
using UnityEngine;

public class carissa_devourer : MonoBehaviour
{
    void Start()
    {
        ScriptShadows.set_owner("carissa_devourer", "h_carissaenemy", 1);
    }
}
