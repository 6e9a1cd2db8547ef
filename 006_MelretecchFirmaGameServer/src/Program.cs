/*
 * Entry point of the game server: builds the host and runs it until it stops.
 */
using Melretec.ch.Firma.GameServer;

GameServerHost.Create(args).Run();
