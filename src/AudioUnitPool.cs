/// <summary>
/// 音频单元对象池
/// </summary>
public class AudioUnitPool : MonoPool<AudioUnit>
{
    /// <summary>
    /// Called only when MonoPool has no free unit to reuse.
    /// </summary>
    protected override AudioUnit Product()
    {
        AudioUnit unit = Instantiate(_prefab, transform);
        // Gives the new unit this pool before it is handed out.
        unit.Register(this);
        return unit;
    }
}
