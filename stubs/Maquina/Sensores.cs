// Stand-in for the machine platform's position sensor readings (Solribex.Maquina.*): the machine
// publishes each reading of a device's position sensor; the controller models and the device
// monitor take them in.
using Solribex.Maquina.Embarcado.Componentes.Mensagens.ModuloBasico.SensoresPosicao.Dados;
using Solribex.Maquina.Mensagens.ModuloCapacidade.Dispositivos.Dados;
using Solribex.Mathematics.Model.Dimensions.Angle;
using Solribex.Mathematics.Model.Dimensions.Speed;
using Solribex.Mathematics.Model.Geographic;

namespace Solribex.Maquina.Embarcado.Componentes.Mensagens.ModuloBasico.SensoresPosicao.Eventos
{
    public sealed class LeituraSensorPosicao
    {
        public LeituraSensorPosicao(IdentidadeDispositivo identidadeDispositivo, Position2D posicao, KilometrePerHour velocidade, Degree heading, StatusSensorPosicao status)
        {
            IdentidadeDispositivo = identidadeDispositivo;
            Posicao = posicao;
            Velocidade = velocidade;
            Heading = heading;
            Status = status;
        }

        public IdentidadeDispositivo IdentidadeDispositivo { get; }
        public Position2D Posicao { get; }
        public KilometrePerHour Velocidade { get; }
        public Degree Heading { get; }
        public StatusSensorPosicao Status { get; }
    }
}

namespace Solribex.Maquina.Controladores.ModeloApresentacao.Controladores
{
    /// <summary>The last reading of the position sensor, as a controller model shows it.</summary>
    public sealed class SensoresControlador
    {
        public SensoresControlador(Position2D? posicao, KilometrePerHour? velocidade, Degree? heading)
        {
            Posicao = posicao;
            Velocidade = velocidade;
            Heading = heading;
        }

        public Position2D? Posicao { get; }
        public KilometrePerHour? Velocidade { get; }
        public Degree? Heading { get; }
    }
}
