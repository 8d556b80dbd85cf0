// Stand-in for UnityEngine.Renderer, SpriteRenderer, SkinnedMeshRenderer and LineRenderer (Unity engine API): values only.
namespace UnityEngine
{
    /// <summary>
    /// Holds values only. LineRenderer starts with two points and keeps them in an array that
    /// positionCount resizes, keeping old points and zero-filling any added ones.
    /// </summary>
    public class Renderer : Component
    {
        public bool enabled = true;
        public bool allowOcclusionWhenDynamic = true;
        public Material sharedMaterial;
        Material instance;

        // first read clones the shared material for this renderer only, as Unity does
        public Material material
        {
            get
            {
                if (instance == null || !ReferenceEquals(instance, sharedMaterial))
                {
                    instance = sharedMaterial != null ? new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" } : new Material();
                    sharedMaterial = instance;
                }
                return instance;
            }
            set
            {
                instance = value;
                sharedMaterial = value;
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = { Vector3.zero, Vector3.forward };

        public int positionCount
        {
            get { return positions.Length; }
            set { System.Array.Resize(ref positions, value); }
        }

        public void SetPosition(int index, Vector3 position)
        {
            positions[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            return positions[index];
        }

        // sets the first positionCount positions; the count does not change
        public void SetPositions(Vector3[] values)
        {
            System.Array.Copy(values, positions, Mathf.Min(values.Length, positions.Length));
        }
    }
}
