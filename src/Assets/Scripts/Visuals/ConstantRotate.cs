/*
 * Spins its object about its local z axis by 0.5 degrees every frame.
 */
using UnityEngine;

public class ConstantRotate : MonoBehaviour
{
    void Update()
    {
        transform.Rotate(Vector3.forward* 0.5f);
    }
}
