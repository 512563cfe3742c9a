namespace WeltaRel.Common
{
    /// <summary>
    /// The numbered status lines that TesteConexao writes, and the end of the test.
    /// </summary>
    public interface ILogStatus
    {
        void AlterarTextoLinha(int linha, string novoTexto);
        void Concluir();
    }
}
