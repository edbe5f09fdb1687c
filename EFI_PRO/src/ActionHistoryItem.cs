namespace EFI_PRO
{
    /// <summary>
    /// Uma ação do programa no histórico que a tela mostra (mapa recebido, enviado, salvo...).
    /// </summary>
    internal class ActionHistoryItem
    {
        public ActionHistoryItem(string descricao)
        {
            Descricao = descricao;
        }

        public string Descricao { get; private set; }
    }
}
