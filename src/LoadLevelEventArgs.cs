/*
 * Carries maze number, difficulty and status to IsLevelLoaded handlers. The constructor sets each
 * value once, and the private setters keep them read-only afterward.
 */
using System;

    public class LoadLevelEventArgs : EventArgs
    {
        public LoadLevelEventArgs(int _iLaberinto, Global.LevelType _Dificultad, Global.StatusType _Estatus)
        {
            iLaberinto = _iLaberinto;
            Dificultad = _Dificultad;
            Estatus = _Estatus;
            // Always New, matching the reset CargaEscenario makes before raising the event.
            LevelStatus = Global.LevelStatusType.New;
        }
        public int iLaberinto { get; private set; }
        public Global.LevelType Dificultad { get; private set; }        
        public Global.StatusType Estatus { get; private set; }
        public Global.LevelStatusType LevelStatus { get; private set; }
    }
