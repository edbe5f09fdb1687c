using System;
using System.Text;
using ALMETO.Infrastructure.InteractionRequests;

namespace EFI_PRO
{
    /// <summary>
    /// O pedido de senha: a senha que o usuário digita, como texto (a de um arquivo .pmap) e como os quatro
    /// bytes que o módulo compara (os caracteres em ASCII, completados com zeros).
    /// </summary>
    internal class PasswordRequestViewModel : ConfirmationPopupWindowNotication
    {
        public const int TamanhoSenha = 4;

        public string Senha { get; set; }

        public byte[] SenhaBytes
        {
            get
            {
                var texto = Senha ?? string.Empty;
                var senha = new byte[TamanhoSenha];
                Encoding.ASCII.GetBytes(texto, 0, Math.Min(TamanhoSenha, texto.Length), senha, 0);
                return senha;
            }
        }
    }
}
