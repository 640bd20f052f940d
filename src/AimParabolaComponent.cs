/*
 * Draws the predicted flight path. Velocity is (End - Start) scaled by the AimAssistant's force
 * multiplier. Positions are sampled every 0.01 s under Physics.gravity. By default the curve stops
 * at the apex. With CompleteProjectileTrajectory active, it continues until y falls to -0.5. The
 * LineRenderer is created lazily and resized to the number of samples on every draw.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AimParabolaComponent : AimComponent
{
	#region Constants
	private const string SHADER_NAME = "tk2d/BlendVertexColor";
	private const float DELTA_TIME = 0.01f;
	private const float LINE_WIDTH = 0.05f;
	private const float LINE_WIDTH_END = 0.005f;
	#endregion

	#region Attributes
	private LineRenderer mLine;
    /// <summary>
    /// Constantes.GINGER chooses between two colours, and each branch builds StartColor and
    /// EndColor from the same values, so the line has a single colour.
    /// </summary>
    private readonly Color StartColor = Constantes.GINGER ? new Color(255.0f / 255.0f, 42.0f / 255.0f, 70.0f / 255.0f, 127.0f / 255.0f) : new Color(255.0f / 255.0f, 81.0f / 255.0f, 0.0f / 255.0f, 127.0f / 255.0f);
    private readonly Color EndColor = Constantes.GINGER ? new Color(255.0f / 255.0f, 42.0f / 255.0f, 70.0f / 255.0f, 127.0f / 255.0f) : new Color(255.0f / 255.0f, 81.0f / 255.0f, 0.0f / 255.0f, 127.0f / 255.0f);
	#endregion

	#region Properties
	public override bool Visible
	{
		get { return this.Line.renderer.enabled; }
		set { this.Line.renderer.enabled = value; }
	}
	private LineRenderer Line
	{
		get
		{
			if (this.mLine == null)
			{
				this.mLine = new GameObject(this.GetType().Name).AddComponent<LineRenderer>();
				this.mLine.material = new Material(Shader.Find(SHADER_NAME));
				this.mLine.SetVertexCount(2);
				this.mLine.SetColors(StartColor, EndColor);
			}
			return this.mLine;
		}
	}
	#endregion

	#region Methods - Private

	private static void CalculatePosition(Vector3 start, Vector3 velocity, float time, out Vector3 result)
	{
		// Uses the constant-acceleration formula s + v·t + g·t²/2.
		result = start + time * (velocity + (Physics.gravity * time * 0.5f));
	}

	private static IEnumerable<Vector3> GenerateCurve(Vector3 start, Vector3 velocity)
	{
		Vector3 p0 = start;
		float time = DELTA_TIME;
		Vector3 p;
		CalculatePosition(start, velocity, time, out p);

		yield return start;
		if (!CompleteProjectileTrajectory.Active)
		{

			// Stops once a sample is no higher than the previous one. Example: vertical speed 1
			// and gravity -9.81 give rising samples up to t = 0.10, then t = 0.11 is lower, so 11
			// points are produced with the start included. A velocity with y ≤ 0 yields only the
			// start.
			while (p.y > p0.y)
			{
				yield return p;
				time += DELTA_TIME;
				p0 = p;
				CalculatePosition(start, velocity, time, out p);
			}
		}
		else
		{
			while (p.y > -0.5f)
			{
				yield return p;
				time += DELTA_TIME;
				CalculatePosition(start, velocity, time, out p);
			}
		}
	}

	protected override void OnDraw()
	{
		// Reading the multiplier from the AimAssistant service keeps the preview velocity scaled
		// exactly like the shot impulse.
		var forceMultiplier = ServiceManager.Instance.Get<AimAssistant>().ForceMultiplier;
		Vector3[] points = GenerateCurve(this.Start, (this.End - this.Start) * forceMultiplier).ToArray();
		int numberOfPoints = points.Length;
		// The vertex count must be set before SetPosition, because the curve length changes with
		// every drag.
		this.Line.SetVertexCount(numberOfPoints);
		this.Line.SetWidth(LINE_WIDTH, LINE_WIDTH_END);
		for(int i = 0; i < numberOfPoints; i++)
		{
			this.Line.SetPosition(i, points[i]);
		}
	}
	#endregion
}
