public static class ExtensionMethods
{
    // 把 value 从 [from1, to1] 线性映射到 [from2, to2]
    public static float Remap(this float value, float from1, float to1, float from2, float to2)
    {
        return (value - from1) / (to1 - from1) * (to2 - from2) + from2;
    }
}
