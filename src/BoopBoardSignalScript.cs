/*
 * Shows one Morse signal by turning on a dot child or a dash child, colours it and can make it
 * glow. SetSignal and BoopBoardDot do the same work: they re-read the child references, store the
 * signal, switch the children and take the shown child's material, then recolour it. A colour is
 * picked at random from the palette once and reused on every later update. Height gives the
 * signal's length in units.
 */
using UnityEngine;

public class BoopBoardSignalScript : MonoBehaviour {

    public Material InertMaterial;
    public Material GlowMaterial;

    private GameObject _dotGameObject;
    private GameObject _dashGameObject;
    private Renderer _renderer;
    private Material _material;
    private GameControllerScript.MorseSignals _signal;
    /// <summary>
    /// Alpha 0 means no colour has been picked yet; every palette entry has alpha 1, so the first
    /// pick is kept.
    /// </summary>
    private Color _color = new Color(0f, 0f, 0f, 0f);
    private Color[] _colors = new Color[]{Color.red, Color.blue, Color.green, Color.yellow, Color.cyan, Color.magenta, new Color(1f, 1f, 0f)};
    private bool _interactStarted = false;
    private bool _interactEnded = false;
    private float _interactTime = 0f;

    public GameControllerScript.MorseSignals Signal {
        get { return _signal; }
    }

    public int Height {
        get {
            return GetHeight();
        }
    }

    // Use this for initialization
    void Start () {
        GetChildren();
    }

    public void BoopBoardDot(GameControllerScript.MorseSignals _signal) {
        GetChildren();
        this._signal = _signal;
        UpdateObject();
    }

    public void SetSignal(GameControllerScript.MorseSignals _signal) {
        GetChildren();
        this._signal = _signal;
        UpdateObject();
    }

    private void GetChildren() {
        // Child 0 must be the dot object and child 1 the dash object.
        _dotGameObject = gameObject.transform.GetChild(0).gameObject;
        _dashGameObject = gameObject.transform.GetChild(1).gameObject;
    }

    private void UpdateObject() {
        switch (_signal) {
            case GameControllerScript.MorseSignals.Dot:
                _dotGameObject.SetActive(true);
                _dashGameObject.SetActive(false);
                _renderer = _dotGameObject.GetComponent<Renderer>();
                // Renderer.material gives this renderer its own material instance, so the
                // recolouring and glow touch only this signal.
                _material = _renderer.material;
                break;
            case GameControllerScript.MorseSignals.Dash:
                _dotGameObject.SetActive(false);
                _dashGameObject.SetActive(true);
                _renderer = _dashGameObject.GetComponent<Renderer>();
                _material = _renderer.material;
                break;
            // Empty keeps the material from an earlier dot or dash, which ResetMaterial then
            // recolours while it is hidden; on a fresh object _material is still null and nothing
            // is coloured.
            case GameControllerScript.MorseSignals.Empty:
                _dotGameObject.SetActive(false);
                _dashGameObject.SetActive(false);
                break;
            default:
                break;
        }

        ResetMaterial();
    }

    /// <summary>
    /// Acts on the renderer and material of the last dot or dash shown, switching on realtime
    /// emissive lighting with a white emission.
    /// </summary>
    public void MakeGlow() {
        _material.globalIlluminationFlags = MaterialGlobalIlluminationFlags.RealtimeEmissive;
        DynamicGI.SetEmissive(_renderer, Color.white * 2);
        _material.SetColor("_EmissionColor", Color.white);
        DynamicGI.UpdateEnvironment();
    }
    
    private void ResetMaterial() {
        if (_material == null) {
            return;
        }

        if (_color.a == 0f) {
            _color = _colors[Random.Range(0, _colors.Length)];
        }
        _material.color = _color;
    }

    private int GetHeight() {
        switch (_signal) {
            case GameControllerScript.MorseSignals.Dot:
                return 1;
            case GameControllerScript.MorseSignals.Dash:
                // A dash counts three units and a dot one, so Dot, Dash, Dot has a height of 5.
                return 3;
            case GameControllerScript.MorseSignals.Empty:
                return 1;
            default:
                return 0;
        }
    }


}
