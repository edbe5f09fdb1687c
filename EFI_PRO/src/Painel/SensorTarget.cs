namespace Almeto.Wpf.Graph
{
    /// <summary>
    /// A grandeza que um sensor mede: as pressões (Pto, Ptc) se mostram na unidade de pressão escolhida.
    /// </summary>
    public enum SensorTarget
    {
        Pto,
        Ptc
    }
}
