/*
 * Holds a list of brake-zone transforms. In the editor, it draws each zone's BoxCollider as a
 * translucent red cube in that transform's local space.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("BoneCracker Games/Realistic Car Controller/AI/Brake Zones Container")]
public class RCC_AIBrakeZonesContainer : MonoBehaviour {

    public List<Transform> brakeZones = new List<Transform>();

    private void OnDrawGizmos() {

        for (int i = 0; i < brakeZones.Count; i++) {

            Gizmos.matrix = brakeZones[i].transform.localToWorldMatrix;
            Gizmos.color = new Color(255f / 255f, 0 / 255f, 0f / 255f, .25f);
            // Each listed transform needs a BoxCollider for its size.
            Vector3 size = brakeZones[i].GetComponent<BoxCollider>().size;
            Gizmos.DrawCube(Vector3.zero, size);
        }

    }

}
