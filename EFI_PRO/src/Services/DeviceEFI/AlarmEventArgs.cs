/*
 * Event data naming the AlarmType that just switched on; it is set only by the constructor.
 */
namespace EFI_PRO.Services.DeviceEFI
{
    using System;

    public class AlarmEventArgs : EventArgs
    {
        public AlarmEventArgs(AlarmType alarme)
        {
            Alarme = alarme;
        }

        public AlarmType Alarme { get; private set; }
    }
}
