/*
 * Publishes one light to shaders as global values whose names are built from _LightIndex, e.g.
 * index 2 gives id_Light2Col and id_Light2Pos. Awake writes black and Vector3.one, then every
 * LateUpdate writes the Light's color times intensity and its negated forward direction.
 */
using UnityEngine;

[ExecuteInEditMode]
public class IDLight : MonoBehaviour {

    public int _LightIndex;

    Light m_coLight;
    Light CoLight {
        get {
            if (m_coLight == null) { m_coLight = this.GetComponent<Light>(); }
            return m_coLight;
        }
    }

    string m_strLightNamePos;
    string LightNamePos {
        get {
            // Built once and cached, so changing _LightIndex afterwards does not rename the
            // globals.
            if (string.IsNullOrEmpty( m_strLightNamePos )) { m_strLightNamePos = "id_Light" + _LightIndex + "Pos"; }
            return m_strLightNamePos;
        }
    }

    string m_strLightNameCol;
    string LightNameCol {
        get {
            if (string.IsNullOrEmpty( m_strLightNameCol )) { m_strLightNameCol = "id_Light" + _LightIndex + "Col"; }
            return m_strLightNameCol;
        }
    }

    void Awake () {
        Shader.SetGlobalColor( LightNameCol, Color.black );
        Shader.SetGlobalVector( LightNamePos, Vector3.one );
    }

    void LateUpdate () {
        SetLight();
    }

    void SetLight () {
        Shader.SetGlobalColor( LightNameCol, CoLight.color * CoLight.intensity );
        Shader.SetGlobalVector( LightNamePos, -this.transform.forward );
    }

}
