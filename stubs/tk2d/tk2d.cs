// Stand-in for the 2D Toolkit plug-in: sprites, sprite collections and text meshes.
using UnityEngine;

#region Text

[RequireComponent(typeof(MeshRenderer))]
public class tk2dTextMesh : MonoBehaviour
{
    [SerializeField] private string mText = string.Empty;

    public string text
    {
        get { return mText; }
        set { mText = value; }
    }

    /// <summary>
    /// An empty body; in 2D Toolkit, Commit rebuilds the mesh after changes.
    /// </summary>
    public void Commit()
    {
    }
}

#endregion

#region Sprites

public class tk2dSpriteCollectionData : MonoBehaviour
{
}

public class tk2dSpriteCollection : MonoBehaviour
{
    public tk2dSpriteCollectionData spriteCollection;
}

[RequireComponent(typeof(MeshRenderer))]
public class tk2dBaseSprite : MonoBehaviour
{
    [SerializeField] private tk2dSpriteCollectionData mCollection;
    [SerializeField] private int mSpriteId;
    [SerializeField] private Color mColor = Color.white;
    [SerializeField] private Vector3 mScale = Vector3.one;
    [SerializeField] private Vector3 mSize = Vector3.one;

    public tk2dSpriteCollectionData Collection
    {
        get { return mCollection; }
        set { mCollection = value; }
    }

    public int spriteId
    {
        get { return mSpriteId; }
        set { mSpriteId = value; }
    }

    public Color color
    {
        get { return mColor; }
        set { mColor = value; }
    }

    public Vector3 scale
    {
        get { return mScale; }
        set { mScale = value; }
    }

    public void SetSprite(int newSpriteId)
    {
        mSpriteId = newSpriteId;
    }

    public void SetSprite(tk2dSpriteCollectionData newCollection, int newSpriteId)
    {
        mCollection = newCollection;
        mSpriteId = newSpriteId;
    }

    /// <summary>
    /// A fixed size times the scale here, not measured from the sprite's mesh.
    /// </summary>
    public Bounds GetBounds()
    {
        return new Bounds(Vector3.zero, Vector3.Scale(mSize, mScale));
    }
}

public class tk2dSprite : tk2dBaseSprite
{
}

#endregion
