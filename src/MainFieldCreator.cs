/*
 * On Awake, instantiates the mainField resource at the origin.
 */
using UnityEngine;

public class MainFieldCreator : MonoBehaviour
{
    void Awake()
    {
        GameObject.Instantiate(Resources.Load("mainField"), Vector3.zero, Quaternion.identity);
    }
}
