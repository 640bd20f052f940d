// Stand-in for the Unity engine: renderers, meshes, materials, lines and audio.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    #region Renderers

    public class Renderer : Component
    {
        [SerializeField] private bool mEnabled = true;
        [SerializeField] private Material mSharedMaterial;
        private bool mOwnsMaterial;

        public bool enabled
        {
            get { return mEnabled; }
            set { mEnabled = value; }
        }

        public Material sharedMaterial
        {
            get { return mSharedMaterial; }
            set
            {
                mSharedMaterial = value;
                mOwnsMaterial = false;
            }
        }

        /// <summary>This renderer's own copy of the shared material, made on first access.</summary>
        public Material material
        {
            get
            {
                if (!mOwnsMaterial && mSharedMaterial is not null)
                {
                    mSharedMaterial = new Material(mSharedMaterial);
                    mOwnsMaterial = true;
                }
                return mSharedMaterial;
            }
            set
            {
                mSharedMaterial = value;
                mOwnsMaterial = true;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class LineRenderer : Renderer
    {
        [SerializeField] private Vector3[] mPositions = new Vector3[0];
        [SerializeField] private float mStartWidth = 1f;
        [SerializeField] private float mEndWidth = 1f;
        [SerializeField] private Color mStartColor = Color.white;
        [SerializeField] private Color mEndColor = Color.white;

        public int vertexCount
        {
            get { return mPositions.Length; }
        }

        public void SetWidth(float start, float end)
        {
            mStartWidth = start;
            mEndWidth = end;
        }

        public void SetColors(Color start, Color end)
        {
            mStartColor = start;
            mEndColor = end;
        }

        /// <summary>Keeps the points that still fit.</summary>
        public void SetVertexCount(int count)
        {
            Array.Resize(ref mPositions, count);
        }

        public void SetPosition(int index, Vector3 position)
        {
            mPositions[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            return mPositions[index];
        }
    }

    #endregion

    #region Materials

    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> mShaders = new Dictionary<string, Shader>();

        private Shader()
        {
        }

        public static Shader Find(string name)
        {
            Shader shader;
            // Unity's Shader.Find returns null for a name it does not know. This stub makes and
            // keeps a new shader for any name, so a lookup never fails.
            if (!mShaders.TryGetValue(name, out shader))
            {
                shader = new Shader { name = name };
                mShaders[name] = shader;
            }
            return shader;
        }
    }

    public class Material : Object
    {
        private readonly Shader mShader;
        private Color mColor = Color.white;

        public Material(Shader shader)
        {
            mShader = shader;
        }

        internal Material(Material source)
        {
            mShader = source.mShader;
            mColor = source.mColor;
            name = source.name;
        }

        public Color color
        {
            get { return mColor; }
            set { mColor = value; }
        }
    }

    #endregion

    #region Meshes

    public class MeshFilter : Component
    {
        [SerializeField] private Mesh mSharedMesh;

        public Mesh sharedMesh
        {
            get { return mSharedMesh; }
            set { mSharedMesh = value; }
        }
    }

    public struct CombineInstance
    {
        public Mesh mesh;
        public Matrix4x4 transform;
    }

    /// <summary>The array properties hand out and take copies.</summary>
    public sealed class Mesh : Object
    {
        private Vector3[] mVertices = new Vector3[0];
        private Vector2[] mUv = new Vector2[0];
        private int[] mTriangles = new int[0];
        private Vector3[] mNormals = new Vector3[0];
        private Bounds mBounds;

        public Vector3[] vertices
        {
            get { return (Vector3[])mVertices.Clone(); }
            set { mVertices = Copy(value); }
        }

        public Vector2[] uv
        {
            get { return (Vector2[])mUv.Clone(); }
            set { mUv = Copy(value); }
        }

        public int[] triangles
        {
            get { return (int[])mTriangles.Clone(); }
            // Nothing is checked here, whereas Unity refuses triangle indices beyond the vertex
            // array and logs an error.
            set { mTriangles = Copy(value); }
        }

        public Vector3[] normals
        {
            get { return (Vector3[])mNormals.Clone(); }
            set { mNormals = Copy(value); }
        }

        public Bounds bounds
        {
            get { return mBounds; }
        }

        public void Clear()
        {
            mVertices = new Vector3[0];
            mUv = new Vector2[0];
            mTriangles = new int[0];
            mNormals = new Vector3[0];
            mBounds = default(Bounds);
        }

        /// <summary>
        /// An empty body; in Unity, Optimize reorders the mesh data for faster rendering.
        /// </summary>
        public void Optimize()
        {
        }

        public void RecalculateBounds()
        {
            mBounds = mVertices.Length == 0 ? default(Bounds) : new Bounds(mVertices[0], Vector3.zero);
            foreach (Vector3 vertex in mVertices)
            {
                mBounds.Encapsulate(vertex);
            }
        }

        /// <summary>
        /// Puts the meshes together, each moved by its matrix; uv and normals missing from a part
        /// are filled with zeros.
        /// </summary>
        public void CombineMeshes(CombineInstance[] combine)
        {
            List<Vector3> vertices = new List<Vector3>();
            List<Vector2> uv = new List<Vector2>();
            List<Vector3> normals = new List<Vector3>();
            List<int> triangles = new List<int>();
            foreach (CombineInstance part in combine)
            {
                if (part.mesh is null)
                {
                    continue;
                }
                Mesh mesh = part.mesh;
                int offset = vertices.Count;
                Vector3 origin = part.transform.MultiplyPoint3x4(Vector3.zero);
                for (int i = 0; i < mesh.mVertices.Length; i++)
                {
                    vertices.Add(part.transform.MultiplyPoint(mesh.mVertices[i]));
                    uv.Add(i < mesh.mUv.Length ? mesh.mUv[i] : new Vector2(0f, 0f));
                    normals.Add(i < mesh.mNormals.Length ? (part.transform.MultiplyPoint3x4(mesh.mNormals[i]) - origin).normalized : Vector3.zero);
                }
                foreach (int index in mesh.mTriangles)
                {
                    triangles.Add(index + offset);
                }
            }
            mVertices = vertices.ToArray();
            mUv = uv.ToArray();
            mNormals = normals.ToArray();
            mTriangles = triangles.ToArray();
        }

        private static T[] Copy<T>(T[] values)
        {
            return values == null ? new T[0] : (T[])values.Clone();
        }
    }

    #endregion

    #region Audio

    public class AudioClip : Object
    {
    }

    /// <summary>A clip once played goes on playing: clips have no length here.</summary>
    public class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip mClip;
        [SerializeField] private bool mLoop;
        [SerializeField] private bool mMute;
        private bool mPlaying;

        public AudioClip clip
        {
            get { return mClip; }
            set { mClip = value; }
        }

        public bool loop
        {
            get { return mLoop; }
            set { mLoop = value; }
        }

        public bool mute
        {
            get { return mMute; }
            set { mMute = value; }
        }

        public bool isPlaying
        {
            get { return mPlaying; }
        }

        public void Play()
        {
            mPlaying = mClip != null;
        }
    }

    #endregion
}
