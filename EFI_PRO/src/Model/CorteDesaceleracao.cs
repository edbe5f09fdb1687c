/*
 * Holds the deceleration fuel-cut settings as two bindable properties: an RPM value limited to 900
 * to 6000 and a decimal delay limited to 0 to 25.5. Each setter returns on an unchanged value,
 * stores the new one, passes it with its limits, default and ErrorLevel.CannotSave to
 * ValidateRange from ModelBase, then raises a change notification.
 */
using System;
using ValidationHelpers;
using ALMETO.Core;

namespace EFI_PRO.Model
{
    [Serializable]
    internal class CorteDesaceleracao : ModelBase
    {
        /// <summary>
        /// Assigns through the setters so both arguments are range-checked. Passing 900 and 0, the
        /// starting field values, returns early and raises nothing.
        /// </summary>
        public CorteDesaceleracao(ushort rotacaoCorteTps, decimal atrasoCorteTps)
        {
            RotacaoCorteTPS = rotacaoCorteTps;
            AtrasoCorteTPS = atrasoCorteTps;
        }

        public CorteDesaceleracao()
        {   
        }

        public const ushort DefaultRotacaoCorteTPS = 900;
        public const ushort MaximoRotacaoCorteTPS = 6000;
        public const ushort MinimoRotacaoCorteTPS = 900;
        private ushort _rotacaoCorteTPS = 900;

        public ushort RotacaoCorteTPS
        {
            get { return _rotacaoCorteTPS; }
            set
            {
                if (value == _rotacaoCorteTPS) { return; }

                _rotacaoCorteTPS = value;
                // A ushort can reach 65535, so for example 6500 goes to ValidateRange above
                // MaximoRotacaoCorteTPS 6000.
                ValidateRange(() => RotacaoCorteTPS, value, MinimoRotacaoCorteTPS, MaximoRotacaoCorteTPS, DefaultRotacaoCorteTPS, ErrorLevel.CannotSave);
                RaisePropertyChanged(() => RotacaoCorteTPS);
            }
        }

        public const decimal DefaultAtrasoCorteTPS = 0M;
        public const decimal MaximoAtrasoCorteTPS = 25.5M;
        public const decimal MinimoAtrasoCorteTPS = 0M;
        private decimal _atrasoCorteTPS;

        public decimal AtrasoCorteTPS
        {
            get { return _atrasoCorteTPS; }
            set
            {
                if (value == _atrasoCorteTPS) { return; }

                _atrasoCorteTPS = value;
                ValidateRange(() => AtrasoCorteTPS, value, MinimoAtrasoCorteTPS, MaximoAtrasoCorteTPS, DefaultAtrasoCorteTPS, ErrorLevel.CannotSave);
                RaisePropertyChanged(() => AtrasoCorteTPS);
            }
        }        
    }
}
