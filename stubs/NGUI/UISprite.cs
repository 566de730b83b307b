// Stand-in for the NGUI kit (not the real NGUI): a sprite, shown while its behaviour is enabled.
public class UISprite : UnityEngine.MonoBehaviour { }
