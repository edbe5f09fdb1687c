/*
 * Lists the alarm kinds and declares the handler signature used by alarm events, such as the
 * device service's AlarmOn.
 */
namespace EFI_PRO.Services.DeviceEFI
{
    using System;

    [Serializable]
    public enum AlarmType
    {
        ExcessoTemperaturaMotor,
        ExcessoPressao,
        ExcessoRotacao,
        BicoInjetorAAberto,
        BicoInjetorBAberto,
        BaixaPressaoOleo,
        Fase
    }

    public delegate void AlarmEventHandler(object sender, AlarmEventArgs e);
}
