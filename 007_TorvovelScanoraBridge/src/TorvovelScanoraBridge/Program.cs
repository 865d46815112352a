/*
 * Turns the link in the first argument into a key = value import file, then launches the program
 * that reads it. IncomeLinkHandler.parse supplies the values in order. BurningPathGetter reads
 * both paths from one settings file. Main writes values 0 to 3 as ID, last name, first name and
 * birth date, and sets every other field to 0. The writer is closed before the process starts.
 */
using System.IO;
using System.Text;
using TorvovelScanoraBridge.Utils;

namespace TorvovelScanoraBridge

{
    internal class Program
    {
        static void Main( string[] args )
        {
            var props = IncomeLinkHandler.parse(args);
            // Creating and then closing the file empties any earlier contents, so the appending
            // writer below starts on an empty file.
            File.Create( BurningPathGetter.getImportFilePath() ).Close();
            TextWriter tw = new StreamWriter( BurningPathGetter.getImportFilePath() , append: true , encoding: Encoding.UTF8 );
            tw.Write( "\n" );
            tw.Write( "[PracticeManagementInterface] \n" );
            tw.Write( "\n" );
            tw.Write( "CLEAR_PRACTICE_MANAGEMENT_AUTOMATICALLY = 1 \n" );
            tw.Write( "\n" );
            tw.Write( ";mandatory fields USE_PRACTICE_MANAGEMENT and PATID \n" );
            tw.Write( "\n" );
            tw.Write( "USE_PRACTICE_MANAGEMENT = 1 \n" );
            // At least four parsed values are needed, or an index up to props[3] throws.
            tw.Write( "PATID = " + singleLine( props[0] ) + " \n" );
            tw.Write( ";the rest are just filled in if USE_PRACTICE_MANAGEMENT = 1 \n" );
            tw.Write( "PATLNAME  = " + singleLine( props[1] ) + " \n" );
            tw.Write( "PATMNAME  = " + 0 + " \n" );
            tw.Write( "PATFNAME  = " + singleLine( props[2] ) + " \n" );
            tw.Write( "PATSOCSEC = " + 0 + " \n" );
            tw.Write( "PATBD     = " + singleLine( props[3] ) + " \n" );
            tw.Write( "PROVIDER2 = " + 0 + " \n" );
            tw.Write( "ADDRESS1  = " + 0 + " \n" );
            tw.Write( "ADDRESS2  = " + 0 + " \n" );
            tw.Write( "CITY      = " + 0 + " \n" );
            tw.Write( "STATE     = " + 0 + " \n" );
            tw.Write( "ZIP       = " + 0 + " \n" );
            tw.Write( "HOMEPHONE = " + 0 + " \n" );
            tw.Write( "WORKPHONE = " + 0 + " \n" );
            tw.Write( "FAX       = " + 0 + " \n" );
            tw.Write( "EMAIL1    = " + 0 + " \n" );
            tw.Write( "EMAIL2    = " + 0 + " \n" );
            tw.Write( "\n" );
            tw.Flush();
            tw.Close();
            System.Diagnostics.Process.Start( BurningPathGetter.getExecFilePath() );
        }

        /// <summary>
        /// Drops each control character, such as CR, LF or tab, so a value cannot begin a new key
        /// line: "Doe\r\nX=1" becomes "DoeX=1".
        /// </summary>
        private static string singleLine( string value )
        {
            var sb = new StringBuilder();
            foreach ( char c in value )
            {
                if ( !char.IsControl( c ) ) sb.Append( c );
            }
            return sb.ToString();
        }

    }
}
