/*
 * Recycles any Base or ChangeObject trigger that reaches this collider by passing it to
 * EnvironmentGenerator.Reposition.
 */
using UnityEngine;

public class RepositionCollision : MonoBehaviour
{
    public EnvironmentGenerator environmentGenerator;
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Base" || other.tag == "ChangeObject")
        {
            environmentGenerator.Reposition(other.gameObject);
        }

    }
}
