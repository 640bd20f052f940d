using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class MeshUtility
{
    #region Constants

    /// <summary>
    /// Values are multiplied by 0.5 to shift a unit plane, so they must stay -1, 0 or 1.
    /// </summary>
    public enum VerticalAnchor : short
    {
        Top = 1,
        Center = 0,
        Bottom = -1
    }

    public enum HorizontalAnchor : short
    {
        Left = -1,
        Center = 0,
        Right = 1
    }

    /// <summary>
    /// Unit square in the XZ plane centred on the origin, listed clockwise seen from +Y, starting
    /// at the far-left corner.
    /// </summary>
    private static readonly Vector3[] PLANE_VERTICES = {
        new Vector3(-0.5f, 0, 0.5f),
        new Vector3(0.5f, 0, 0.5f),
        new Vector3(0.5f, 0, -0.5f),
        new Vector3(-0.5f, 0, -0.5f),
    };

    private static readonly Vector2[] PLANE_UV = {
        new Vector2(0, 1),
        new Vector2(1, 1),
        new Vector2(1, 0),
        new Vector2(0, 0)
    };

    /// <summary>
    /// Two triangles (0,1,3) and (3,1,2) wound so the face points up along +Y.
    /// </summary>
    private static readonly int[] PLANE_INDICES = {
        0, 1, 3, 3, 1, 2
    };

    /// <summary>
    /// Shared by every created plane; changing it through sharedMaterial changes all of them.
    /// </summary>
    private static readonly Material DEFAULT_MATERIAL = new Material(Shader.Find("Diffuse"));

    #endregion

    /// <summary>
    /// Create a horizontal plane mesh that support any texture format. The plane has no collider by default and is oriented
    /// on the z axis with 0 on the y axis. The origin can be changed by setting the anchor parameters.
    /// </summary>
    public static GameObject CreatePlane(HorizontalAnchor hAnchor, VerticalAnchor vAnchor, bool addCollider)
    {
        GameObject plane = new GameObject("Plane");
        // For example Left and Top give (-0.5, 0, 0.5); subtracting it moves the plane's left-top
        // corner onto the origin.
        Vector3 anchorOffset = new Vector3((short)hAnchor * 0.5f, 0, (short)vAnchor * 0.5f);

        MeshFilter meshFilter = plane.AddComponent<MeshFilter>();
        MeshRenderer renderer = plane.AddComponent<MeshRenderer>();

        // Create the mesh for the plane and adjust the vertices if the anchor is not centered.
        Mesh planeMesh = new Mesh()
        {
            vertices = PLANE_VERTICES.Select(vertex => vertex - anchorOffset).ToArray(),
            uv = PLANE_UV,
            triangles = PLANE_INDICES,
            normals = Enumerable.Repeat(Vector3.up, PLANE_VERTICES.Length).ToArray(),            
        };
        planeMesh.Optimize();
        planeMesh.RecalculateBounds();
        meshFilter.sharedMesh = planeMesh;

        // Initialize the default material.
        renderer.sharedMaterial = DEFAULT_MATERIAL;

        // Adds a collider if necessary.
        if (addCollider)
        {
            plane.AddComponent<BoxCollider>();
        }

        return plane;
    }

    /// <summary>
    /// Creates a clone of the specified mesh that is horizontally flipped around the Y axis.
    /// </summary>
    public static Mesh Flip(this Mesh mesh)
    {
        // Mirroring x flips the winding, so the triangle order is reversed to keep faces pointing
        // outward.
        Mesh newMesh = new Mesh()
        {
            vertices = mesh.vertices.Select(vertex => new Vector3(-vertex.x, vertex.y, vertex.z)).ToArray(),
            uv = mesh.uv,            
            normals = mesh.normals.Select(normal => new Vector3(-normal.x, normal.y, normal.z)).ToArray(),
            triangles = mesh.triangles.Reverse().ToArray(),
        };
        newMesh.Optimize();
        newMesh.RecalculateBounds();
        return newMesh;
    }

    /// <summary>
    /// Returns the bounds of a group of transforms
    /// </summary>
    public static IEnumerable<Bounds> GetBounds(IEnumerable<Transform> transforms)
    {
        // Lazy: the bounds are computed only as the caller enumerates, and objects without a mesh
        // are skipped.
        foreach(Transform t in transforms)
        {
            MeshFilter mf = t.GetComponent<MeshFilter>();
            if(!mf || !mf.sharedMesh)
            {
                continue;
            }

            // Starting from the first vertex keeps the world origin out of the box; a mesh with no
            // vertices throws here.
            Bounds meshBounds = new Bounds(t.TransformPoint(mf.sharedMesh.vertices[0]), Vector3.zero);            
            foreach(Vector3 v in mf.sharedMesh.vertices)
            {
                meshBounds.Encapsulate(t.TransformPoint(v));
            }
            yield return meshBounds;
        }
    }

    /// <summary>
    /// Returns the summed size of all transforms
    /// </summary>
    public static Vector3 GetSize(this GameObject obj, bool recursive = false, bool includeInactive = false)
    {
        var transforms = recursive ? obj.GetComponentsInChildren<Transform>(includeInactive) : new Transform[] { obj.transform };
        var bounds = GetBounds(transforms).ToArray();
        // Throws when no transform carries a mesh, because the bounds array is then empty.
        Bounds baseBounds = bounds[0];
        for (int i=1; i < bounds.Length; i++)
        {
            baseBounds.Encapsulate(bounds[i]);
        }
        return baseBounds.size;
    }


    /// <summary>
    /// Combines all of the children that have a MeshFilter & MeshRenderer by combining all of their
    /// meshes (in the parent's space) and assigning them to the parent GameObject. Does not actually delete the children or other components.
    /// </summary>
    public static void CombineChildren(GameObject parent, bool ignoreSelf = false, bool includeInactive = false)
    {
        // Get filters, remove if necessary
        IEnumerable<MeshFilter> filtersIE = parent.GetComponentsInChildren<MeshFilter>(includeInactive);
        if (ignoreSelf)
        {
            var selfFilter = parent.GetComponent<MeshFilter>();
            // Except here takes a single item, relying on a helper overload that is not in
            // System.Linq.
            if (selfFilter != null) filtersIE = filtersIE.Except(selfFilter);
        }

        // Get combine instances
        var combinesIE =
            from filter in filtersIE
            select new CombineInstance()
            {
                mesh = filter.sharedMesh,
                transform = parent.transform.worldToLocalMatrix * filter.transform.localToWorldMatrix
            };
        CombineInstance[] combines = combinesIE.ToArray();


        // Add Mesh Filter to parent if necessary
        MeshFilter parentFilter = parent.GetComponent<MeshFilter>();
        if (parentFilter == null)
        {
            parentFilter = parent.AddComponent<MeshFilter>();
        }

        // Add Mesh Renderer to parent if necessary
        MeshRenderer parentRenderer = parent.GetComponent<MeshRenderer>();
        if(parentRenderer == null)
        {   
            parentRenderer = parent.AddComponent<MeshRenderer>();
        }
        
        // Combine meshes (based instances of child mesh filter and transform)
        // A new mesh, so the parent's own mesh can be one of the sources.
        Mesh parentMesh = new Mesh();
        parentMesh.CombineMeshes(combines);
        parentMesh.Optimize();
        parentMesh.RecalculateBounds();
        parentFilter.sharedMesh = parentMesh;

        // Combine together the materials of all of the child renderers (make sure they're not null)
        IEnumerable<MeshRenderer> renderersIE = parent.GetComponentsInChildren<MeshRenderer>(includeInactive);
        if (ignoreSelf)
        {
            var selfRenderer = parent.GetComponent<MeshRenderer>();
            if (selfRenderer != null) renderersIE = renderersIE.Except(selfRenderer);
        }
        // Single throws unless all child renderers share exactly one non-null material.
        parentRenderer.sharedMaterial = renderersIE
            .Select(mr => mr.sharedMaterial)
            .Where(material => material != null)
            .Distinct()
            .Single();

        // Toggling active off and back restores the prior state while refreshing the renderer with
        // the new mesh.
        bool activeState = parent.active;
        parent.active = false;
        parent.active = activeState;

    }

}
