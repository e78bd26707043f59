// Stand-in for the host platform's device settings (Solribex.Aplicacao.Login.Aplicacao.Configuracao):
// the settings file written on first start. The module only writes a default one, so it has no fields.
namespace Solribex.Aplicacao.Login.Aplicacao.Configuracao
{
    public class ConfiguracoesDispositivo
    {
    }
}
