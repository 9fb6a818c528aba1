/*
 * A plot button whose bone animation sways while the button is usable. When inactive, the
 * animation stops and turns grayscale, because the renderer's shader is swapped on top of the base
 * class's dimming.
 */
using UnityEngine;
using SmoothMoves;

public class PlantButton : ExpandedPlotButton
{
    public BoneAnimation boneAnimation;

    protected override void Dim()
    {
        base.Dim();
        boneAnimation.gameObject.renderer.material.shader = Shader.Find("Grayscale");
    }

    protected override void Undim()
    {
        base.Undim();
        boneAnimation.gameObject.renderer.material.shader = Shader.Find("tk2d/BlendVertexColor");
    }

    public override void Idle()
    {
        Undim();
        boneAnimation.Play("Swaying");
        isEnabled = true;
    }

    public override void Active()
    {
        Undim();
        // Active keeps a running sway going instead of restarting it, unlike Idle.
        if (!boneAnimation.IsPlaying("Swaying"))
        {
            boneAnimation.Play("Swaying");
        }
        isEnabled = true;
    }

    public override void Inactive()
    {
        Dim();
        boneAnimation.Stop();
        isEnabled = false;
    }
}
