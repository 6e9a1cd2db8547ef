/*
 * Entry point of the web front end: builds its host and runs it.
 */
using Melretec.ch.Firma.Web;

WebFrontEndHost.Create(args).Run();
