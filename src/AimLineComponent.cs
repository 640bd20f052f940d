/*
 * Draws the aim as a straight two-point line that tapers to zero width. It uses a LineRenderer on
 * a new GameObject, created the first time Visible or Draw touches it.
 */
using UnityEngine;

public class AimLineComponent : AimComponent
{
	#region Constants
	private const string SHADER_NAME = "Particles/Alpha Blended Premultiply";
	private const float LINE_WIDTH = 0.08f;
	#endregion

	#region Attributes
	private LineRenderer mLine;
	public Color StartingColor;
	public Color EndingColor;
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
				this.mLine.SetWidth(LINE_WIDTH, 0f);
				this.mLine.SetVertexCount(2);
				// Colours are copied only at creation, so later edits to StartingColor or
				// EndingColor do not reach an existing line.
				this.mLine.SetColors(this.StartingColor, this.EndingColor);
			}
			return this.mLine;
		}
	}
	#endregion

	#region Methods - Private
	protected override void OnDraw()
	{
		this.Line.SetPosition(0, this.Start);
		this.Line.SetPosition(1, this.End);
	}
	#endregion
}
