// The files name the game's enums three ways: `Enums.X`, `GameConsts.Enums.X` and through
// `using Privador.GameConsts.Enums;`. These aliases let every form stand.
global using Enums = Privador.GameConsts.Enums;
global using GameConsts = Privador.GameConsts;
global using Privador.InternetConnectivity;
