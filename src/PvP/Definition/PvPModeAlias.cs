// PvPMode is written bare in files that do not import BraroTo.
global using PvPMode = BraroTo.PvPMode;
