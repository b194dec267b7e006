/*
 * Holds one shared, fixed table that pairs single-character structure codes with readable
 * descriptions. The private constructor fills the table, and getInstance creates the one instance
 * on its first call and returns that same instance on every later call.
 */
using MahApps.Metro;
using MahApps.Metro.Controls;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xaml;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Xml.Serialization;

namespace SYLELIA.BASIS
{
    public class NameOfAllStructuresClass
    {
        /// <summary>
        /// The list can hold repeated keys and has no key index, so a lookup must scan it. It is
        /// public and mutable, so any change a caller makes is seen by every other caller of
        /// getInstance.
        /// </summary>
        public List<KeyValuePair<Char, string>> structuresList;



        /// <summary>
        /// Stays null until the first getInstance call.
        /// </summary>
        private static NameOfAllStructuresClass instance = null;
        private NameOfAllStructuresClass()
        {
            structuresList = new List<KeyValuePair<char, string>>();

            // Entries are listed with uppercase codes first, then lowercase, and nothing else
            // sorts or checks them.
            structuresList.Add(new KeyValuePair<Char, string>((Char)'D', "Day Number: Only for termianl"));
            structuresList.Add(new KeyValuePair<Char, string>((Char)'F', "Fee configuration header"));
            structuresList.Add(new KeyValuePair<Char, string>((Char)'I', "MC image info"));
            structuresList.Add(new KeyValuePair<Char, string>((Char)'R', "RAD configuration header"));
            structuresList.Add(new KeyValuePair<Char, string>((Char)'T', "Terminal scheme info"));
            structuresList.Add(new KeyValuePair<Char, string>((Char)'Z', "Zone configuration header"));
            structuresList.Add(new KeyValuePair<Char, string>((Char)'a', "Application info"));
            structuresList.Add(new KeyValuePair<Char, string>((Char)'b', "Board parameter settings for GPLUS"));
            structuresList.Add(new KeyValuePair<Char, string>((Char)'c', "Communication info"));
            structuresList.Add(new KeyValuePair<Char, string>((Char)'d', "Display messages"));
            structuresList.Add(new KeyValuePair<Char, string>((Char)'e', "Terminal emulator info"));
            structuresList.Add(new KeyValuePair<Char, string>((Char)'f', "File server"));
            structuresList.Add(new KeyValuePair<Char, string>((Char)'h', "Host Info"));
            structuresList.Add(new KeyValuePair<Char, string>((Char)'i', "IKE structure"));
        }

        /// <summary>
        /// Both paths return the same field, so after the first call every caller gets the same
        /// object.
        /// </summary>
        public static NameOfAllStructuresClass getInstance()
        {
            if (instance == null)
            {
                instance = new NameOfAllStructuresClass();

                return instance;
            }

            return instance;
        }
    }
}
