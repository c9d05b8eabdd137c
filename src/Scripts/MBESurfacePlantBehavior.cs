/*
 * A surface plant whose scale follows one randomly chosen music band. It also turns off the wind
 * parameter on its material and adds 0.12 times the band level to its starting scale each frame.
 */
using Newtonsoft.Json.Linq;
using UnityEngine;

public class MBESurfacePlantBehavior : SurfacePlantBehavior
{
    private int followBandIndex;
    private float baseSize;

    protected override void Start()
    {
        base.Start();
        AssignBandIndex();
        baseSize = transform.localScale.x;
        // HSVMat is the per-plant material copy made in base.Start, so this affects only this
        // plant.
        HSVMat.SetFloat("_WindScale", 0f);
    }

    private void AssignBandIndex()
    {
        followBandIndex = UnityEngine.Random.Range(0, MusicManager.access.EightBandsNormalized.Length);
    }

    protected override void Update()
    {
        base.Update();
        SizeChangeWithMusicBands();
    }

    private void SizeChangeWithMusicBands()
    {
        transform.localScale = Vector3.one * (baseSize + MusicManager.access.EightBandsNormalized[followBandIndex] * 0.12f);
    }
}
