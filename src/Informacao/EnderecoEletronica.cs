/*
 * A mutable record of five strings (Tipo, Componente, EnderecoModulo, EnderecoSaida, MapaCabo),
 * filled by the constructor and replaceable through plain get/set properties that do no validation
 * and raise no notifications.
 */
namespace Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Informacao {
    public class EnderecoEletronica {
        private string tipo;
        private string componente;
        private string enderecoModulo;
        private string enderecoSaida;
        private string mapaCabo;

        /// <summary>
        /// Arguments are stored as given, in the same order as the fields, so swapping two string
        /// arguments at a call site compiles silently; null values are kept and returned by the
        /// getters.
        /// </summary>
        public EnderecoEletronica(string tipo, string componente, string enderecoModulo, string enderecoSaida, string mapaCabo) {
            this.tipo = tipo;
            this.componente = componente;
            this.enderecoModulo = enderecoModulo;
            this.enderecoSaida = enderecoSaida;
            this.mapaCabo = mapaCabo;
        }

        public string Tipo {
            get => tipo;
            set => tipo = value;
        }

        public string Componente {
            get => componente;
            set => componente = value;
        }

        public string EnderecoModulo {
            get => enderecoModulo;
            set => enderecoModulo = value;
        }

        public string EnderecoSaida {
            get => enderecoSaida;
            set => enderecoSaida = value;
        }

        public string MapaCabo {
            get => mapaCabo;
            set => mapaCabo = value;
        }
    }
}
