/*
 * Reads a text file of name|model lines into a dictionary, skipping empty lines, lines that start
 * with # or /, and lines with no pipe. A missing file shows a notice, after which opening it fails
 * and the catch shows a generic error, so Data is left empty.
 */
using GTA;
using System;
using System.Collections.Generic;
using System.IO;

namespace PedSelector
{
    class Reader
    {
        /// <summary>
        /// Keys are menu labels and values are model names, and the dictionary exists even when
        /// reading fails.
        /// </summary>
        public Dictionary<string, string> Data;
        public Reader(String arquivo)
        {
            Data = new Dictionary<string, string>();

            if(!File.Exists(arquivo))
            {
                UI.Notify("AddonPeds Error - Could not load INI file.", true);
            }

            try
            {
                using (StreamReader meuArquivo = new StreamReader(arquivo))
                {
                    String linha = null;

                    while ((linha = meuArquivo.ReadLine()) != null)
                    {
                        if (linha.Length <= 0 || linha.StartsWith("#") || linha.StartsWith("/") || !linha.Contains("|"))
                        {
                            continue;
                        }

                        // Split cuts at every pipe and only the first two pieces are used, so
                        // "a|b|c" maps a to b, and spaces around either part are kept.
                        String[] splitted = linha.Split('|');
                        // A repeated name keeps the model of its last line.
                        Data[splitted[0]] = splitted[1];
                    }
                    meuArquivo.Close();
                }
                
            } catch (Exception)
            {
                UI.Notify("Unexpected Error!");
            }

        }
    }
}
