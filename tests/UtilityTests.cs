/*
 * Checks the utility library in the shared world. It covers anchored plane meshes with flip, size
 * and child combining, plus numeric comparison and type helpers. It also covers Repeat, Merge,
 * reflective subclass search, child order, item-wise tuples, keyframe code animations stepped by
 * fixed frames, and camera-anchored positions. Each test builds its own objects and destroys them
 * at the end.
 */
using System.Collections.Generic;
using System.Linq;
using peldador.Utils;
using peldador.Utils.Animations;
using UnityEngine;
using Xunit;

[Collection("World")]
public class UtilityTests
{
	public UtilityTests()
	{
		World.Boot();
	}

	static Mesh MeshOf(GameObject gameObject)
	{
		return gameObject.GetComponent<MeshFilter>().sharedMesh;
	}

	[Fact]
	public void MeshUtilityAnchorsFlipsMeasuresAndCombines()
	{
		// The Left/Top anchor puts the unit plane in XZ at x 0..1 and z -1..0, with every normal
		// up; the true argument adds a BoxCollider.
		GameObject plane = MeshUtility.CreatePlane(MeshUtility.HorizontalAnchor.Left, MeshUtility.VerticalAnchor.Top, true);
		Assert.Equal(new[] { new Vector3(0f, 0f, -1f), new Vector3(1f, 0f, 0f) }, new[] { MeshOf(plane).bounds.min, MeshOf(plane).bounds.max });
		Assert.Equal(Enumerable.Repeat(Vector3.up, 4), MeshOf(plane).normals);
		Assert.NotNull(plane.GetComponent<BoxCollider>());
		GameObject other = MeshUtility.CreatePlane(MeshUtility.HorizontalAnchor.Right, MeshUtility.VerticalAnchor.Bottom, false);
		// The Right/Bottom anchor moves it to x -1..0 and z 0..1, with no collider.
		Assert.Equal(new Vector3(-1f, 0f, 0f), MeshOf(other).bounds.min);
		Assert.Null(other.GetComponent<BoxCollider>());

		// Flip mirrors x to -1..0 and reverses the triangle winding.
		Mesh flipped = MeshOf(plane).Flip();
		Assert.Equal(new Vector3(-1f, 0f, -1f), flipped.bounds.min);
		Assert.Equal(new[] { 2, 1, 3, 3, 1, 0 }, flipped.triangles);

		other.transform.parent = plane.transform;
		other.transform.localPosition = new Vector3(3f, 0f, 0f);
		plane.transform.localScale = new Vector3(2f, 1f, 1f);
		// The plane alone is 1 wide, scaled by 2. Counting the child at local x 2..3 gives x 0..3
		// and z -1..1, which is 6 by 2 after scaling.
		Assert.Equal(new Vector3(2f, 0f, 1f), plane.GetSize());
		Assert.Equal(new Vector3(6f, 0f, 2f), plane.GetSize(true));

		plane.renderer.sharedMaterial = new Material(Shader.Find("Own"));
		// The true flag keeps only the child's geometry and material: 4 vertices starting at the
		// child's x of 2.
		MeshUtility.CombineChildren(plane, true);
		Assert.Same(other.renderer.sharedMaterial, plane.renderer.sharedMaterial);
		Assert.Equal(4, MeshOf(plane).vertices.Length);
		Assert.Equal(new Vector3(2f, 0f, 0f), MeshOf(plane).bounds.min);
		// Combining again merges the current 4 vertices with the child's 4, giving 8, and leaves
		// the child active.
		MeshUtility.CombineChildren(plane);
		Assert.Equal(8, MeshOf(plane).vertices.Length);
		Assert.Equal(new Vector3(2f, 0f, 0f), MeshOf(plane).bounds.min);
		Assert.True(other.activeSelf);
		Object.Destroy(plane);
	}

	[Fact]
	public void UtilComparesRangesTypesAndSequences()
	{
		// Values within 0.0005 count as equal and 0.002 does not; Compare returns 0 inside that
		// tolerance.
		Assert.True(1f.Aproximate(1.0005f));
		Assert.False(1f.Aproximate(1.002f));
		Assert.Equal(new[] { 0, 1, -1 }, new[] { 1.0005f.Compare(1f), 2f.Compare(1f), 1f.Compare(2f) });
		// Between accepts bounds in either order and excludes both ends.
		Assert.Equal(new[] { true, true, false, false }, new[] { 5.Between(3, 7), 5.Between(7, 3), 3.Between(3, 7), 7.Between(7, 3) });
		Assert.Equal(new[] { true, true, false }, new[] { 5f.Between(3f, 7f), 5f.Between(7f, 3f), 7f.Between(3f, 7f) });
		Assert.Equal(new[] { true, true, true, false }, new[] { 5.IsNumeric(), 2.5.IsNumeric(), ((short)5).IsNumeric(), 'c'.IsNumeric() });
		Assert.Equal(new[] { true, false, true, false }, new[] { 2.5f.IsFloat(), 5.IsFloat(), 5L.IsInteger(), 2.5m.IsInteger() });

		int runs = 0;
		// A negative count runs nothing, so the total stays 3; Merge keeps argument order and
		// skips empty arrays.
		Util.Repeat(3, () => runs++);
		Util.Repeat(-1, () => runs++);
		Assert.Equal(3, runs);
		Assert.Equal(new[] { 1, 2, 3, 4 }, Util.Merge(new[] { 1 }, new[] { 2, 3 }, new int[0], new[] { 4 }));

		// The true argument drops AimComponent, which the false call still returns.
		List<System.Type> concrete = Util.GetSubclasses<ScriptableObject>(true).ToList();
		Assert.Contains(typeof(AimParabolaComponent), concrete);
		Assert.DoesNotContain(typeof(AimComponent), concrete);
		Assert.Contains(typeof(AimComponent), Util.GetSubclasses<ScriptableObject>(false));
		Assert.Contains(typeof(SoldierProvider), Util.GetImplementing<IServiceProvider>(true));

		GameObject parent = new GameObject("Parent");
		new GameObject("A").transform.parent = parent.transform;
		new GameObject("B").transform.parent = parent.transform;
		Assert.Equal("AB", string.Concat(parent.transform.GetChildren().Select(child => child.name)));
		Object.Destroy(parent);
	}

	[Fact]
	public void TuplesCompareByItems()
	{
		Assert.True(Tuples.Create(1, "a") == Tuples.Create(1, "a"));
		Assert.True(Tuples.Create(1, "a") != Tuples.Create(1, "b"));
		// Item types count: (int, int) never equals (long, int), even with the same values.
		Assert.False(Tuples.Create(1, 2).Equals(Tuples.Create(1L, 2)));
		Assert.Equal(Tuples.Create(1, 2, 3), Tuples.Create(1, 2, 3));
		Assert.NotEqual(Tuples.Create(1, 2, 3, 4), Tuples.Create(1, 2, 3, 5));
		// The HashSet lookup needs Equals and GetHashCode to agree on equal items.
		Assert.Contains(Tuples.Create("x", 2), new HashSet<Tuples.Tuple<string, int>> { Tuples.Create("x", 2) });
		Assert.Equal(Tuples.Create(1, 2, 3, 4).GetHashCode(), Tuples.Create(1, 2, 3, 4).GetHashCode());
	}

	[Fact]
	public void CodeAnimationsStepKeyframesEndAndLoop()
	{
		GameObject target = new GameObject("Animated");
		Renderer renderer = target.AddComponent<MeshRenderer>();
		renderer.sharedMaterial = new Material(Shader.Find("Diffuse")) { color = new Color(0.25f, 0.5f, 0.75f, 1f) };
		int ended = 0;
		// The scale track does not loop and raises AnimationEnded; the alpha track loops.
		GameobjectAbsoluteScaleAnimation scale = new GameobjectAbsoluteScaleAnimation(new[] { 0.5f, 1.5f }, new System.ValueType[] { Vector3.one * 2f, Vector3.one * 4f }, Vector3.one, false);
		scale.AnimationEnded += (sender, e) => ended++;
		GameobjectAlphaAnimation alpha = new GameobjectAlphaAnimation(new[] { 0.5f, 1f }, new System.ValueType[] { 0.5f, 0f }, 1f, true);
		CodeAnimationManager.Instance.ActivateAnimation(scale, new object[] { target });
		CodeAnimationManager.Instance.ActivateAnimation(alpha, new object[] { target });
		List<float> scales = new List<float>(), alphas = new List<float>();
		// Seven 0.25 s frames sample both tracks. Scale holds at 4 after reaching it, and alpha
		// restarts at 1 after 0.5.
		for (int i = 0; i < 7; i++)
		{
			Engine.Frame(0.25f);
			scales.Add(target.transform.localScale.x);
			alphas.Add(renderer.material.color.a);
		}
		CodeAnimationManager.Instance.PauseAnimation(alpha);
		// Activating again while paused starts from the beginning: two frames give 0.75, the same
		// as the second sample above.
		CodeAnimationManager.Instance.ActivateAnimation(alpha, new object[] { target });
		CodeAnimationManager.Instance.ResumeAnimation(alpha);
		Engine.Frame(0.25f);
		Engine.Frame(0.25f);
		Assert.Equal(0.75f, renderer.material.color.a);
		CodeAnimationManager.Instance.StopAndRemoveAnimation(alpha);
		Assert.Equal(new[] { 1f, 1.5f, 2f, 2.5f, 3f, 4f, 4f }, scales);
		Assert.Equal(1, ended);
		Assert.Equal(new[] { 1f, 0.75f, 0.5f, 1f, 1f, 0.75f, 0.5f }, alphas);
		// Only alpha changes; the red channel keeps its 0.25.
		Assert.Equal(0.25f, renderer.material.color.r);
		Object.Destroy(target);
	}

	[Fact]
	public void AnchoredPositionFollowsTheCameraView()
	{
		Camera camera = new GameObject("AnchorCamera").AddComponent<Camera>();
		camera.orthographicSize = 2f;
		AnchoredPositioningBehaviour anchored = new GameObject("Anchored").AddComponent<AnchoredPositioningBehaviour>();
		anchored.Camera = camera;
		anchored.Offset = new Vector3(0.5f, -0.25f, 0f);
		anchored.transform.position = new Vector3(0f, 0f, 3f);
		anchored.AnchorTypeForX = AnchoredPositioningBehaviour.AnchorType.LeftForXOrDownForY;
		anchored.AnchorTypeForY = AnchoredPositioningBehaviour.AnchorType.RightForXOrUpForY;
		anchored.Commit();
		// The results put the view edges at x = ±3 and y = ±2. The left edge plus 0.5 is -2.5, the
		// top minus 0.25 is 1.75, and z is kept.
		Assert.Equal(new Vector3(-2.5f, 1.75f, 3f), anchored.transform.position);
		anchored.AnchorTypeForX = AnchoredPositioningBehaviour.AnchorType.RightForXOrUpForY;
		anchored.AnchorTypeForY = AnchoredPositioningBehaviour.AnchorType.LeftForXOrDownForY;
		// The swapped anchors give the right edge 3 + 0.5 and the bottom -2 - 0.25; the offset
		// keeps its sign and is not mirrored.
		Assert.Equal(new Vector3(3.5f, -2.25f, 3f), anchored.GetRealPosition());
		Object.Destroy(camera.gameObject);
		Object.Destroy(anchored.gameObject);
	}
}
