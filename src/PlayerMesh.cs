/*
 * Pairs a MeshRenderer with its default sorting order value.
 */
using UnityEngine;

public class PlayerMesh {
    public MeshRenderer Mesh;
    public int DefaultOrder;

}
