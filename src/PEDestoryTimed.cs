/*
 * Unity component whose Start and Update methods run no code.
 */
using UnityEngine;

public class PEDestoryTimed : MonoBehaviour
{
    private void Start()
    {
    }

    private void Update()
    {
    }
}
