/*
 * Writes one timestamped line per call with File.AppendAllText, which creates the file if it is
 * missing and opens and closes it each time.
 */
using System;
using System.IO;
using GeneXus.Application;
using GeneXus.Procedure;
namespace GeneXus.Programs
{
	/* Appends "yyyy-MM-dd HH:mm:ss pgmname: text" to <pgmname>.log in the working directory. */
	public class prcdebugfile : GXProcedure
	{
		public prcdebugfile( IGxContext context )
		{
			this.context = context;
			IsMain = false;
		}

		public void execute( string aP0_Pgmname ,
		                     string aP1_Texto )
		{
			this.AV8Pgmname = aP0_Pgmname;
			this.AV9Texto = aP1_Texto;
			initialize();
			executePrivate();
		}

		void executePrivate( )
		{
			// The timestamp is local time from DateTime.Now. Any I/O failure, such as invalid path
			// characters in the name, goes up to the caller.
			File.AppendAllText( AV8Pgmname + ".log", DateTime.Now.ToString( "yyyy-MM-dd HH:mm:ss" ) + " " + AV8Pgmname + ": " + AV9Texto + Environment.NewLine );
			cleanup();
		}

		public void cleanup( )
		{
			exitApplication();
		}

		private string AV8Pgmname ;
		private string AV9Texto ;
	}
}
