// Stand-in for Unity's rendering and UI components (UnityEngine.UI, UnityEngine.U2D, Animator,
// ParticleSystem, SpriteRenderer, Camera, Sprite, Texture): plain data holders, nothing is drawn.
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object { }
    public class Texture : Object { }
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { }
    }

    public sealed class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName(string name) => state == name;
    }

    public class Animator : Behaviour
    {
        [SerializeField] string m_State = "";
        public float speed = 1;
        public void Play(string stateName) => m_State = stateName;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { state = m_State }; }
        /// <summary>
        /// The value is dropped here; Unity stores the parameter for the controller's transitions.
        /// </summary>
        public void SetFloat(string name, float value) { }
    }

    public sealed class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => Play(true);
        public void Play(bool withChildren)
        {
            isPlaying = true;
            if (withChildren) foreach (var p in gameObject.GetComponentsInChildren<ParticleSystem>(true)) if (p != this) p.Play(false);
        }
        public void Clear(bool withChildren) { }
    }

    public sealed class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                var all = Object.FindObjectsOfType<Camera>().Where(c => c.enabled);
                // With no enabled camera tagged MainCamera this falls back to any enabled camera,
                // while Unity's Camera.main gives null then.
                return all.FirstOrDefault(c => c.tag == "MainCamera") ?? all.FirstOrDefault();
            }
        }
        // One world unit is 100 pixels around the camera, which sits at the screen centre.
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) * 100 + Screen.width / 2f, (p.y - c.y) * 100 + Screen.height / 2f, p.z - c.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - Screen.width / 2f) / 100 + c.x, (p.y - Screen.height / 2f) / 100 + c.y, p.z + c.z);
        }
    }

    public static class Screen
    {
        public static int width = 1280, height = 720;
    }
}

namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        // Art is not shipped: every name gives a blank placeholder sprite of that name.
        public Sprite GetSprite(string name) { return new Sprite { name = name }; }
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }
    public class Text : Graphic
    {
        public string text = "";
    }
    public class Image : Graphic
    {
        public Sprite sprite;
    }
    public class RawImage : Graphic
    {
        public Texture texture;
    }
    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }
    public class Toggle : Selectable { }
    public class InputField : Selectable
    {
        public string text = "";
    }
    public class ScrollRect : MonoBehaviour
    {
        public bool horizontal = true;
        public float horizontalNormalizedPosition;
    }
}
