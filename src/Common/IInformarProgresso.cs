namespace WeltaRel.Common
{
    /// <summary>
    /// A progress dialog's view model: Proximo advances its bar by one step.
    /// </summary>
    public interface IInformarProgresso
    {
        void Proximo();
    }
}
