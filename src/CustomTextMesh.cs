/*
 * Empty component that also runs in edit mode and requires a mesh filter and renderer.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class CustomTextMesh : MonoBehaviour
{
}
