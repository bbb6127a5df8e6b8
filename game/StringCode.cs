/*
 * Encodes and decodes short message strings for sending. encodestr lowercases the text, places a
 * nine-digit send counter and a four-digit checksum at fixed positions, and replaces zeros in
 * those digit fields with random letters. It then substitutes every character through charrndtable
 * and swaps adjacent characters; decodestr undoes these steps in reverse order and accepts the
 * message only if the recomputed checksum matches. Any text from "str=" onward is carried after
 * the scrambled part without substitution. encodebase64str and decodebase64str are a separate pair
 * that wrap Base64 text with an eight-digit sum check and the same pair swap. All methods share
 * the static tables, so initcharrndtable must run before any encode or decode call.
 */
using System;
using System.Linq;
using System.Text;

public class StringCode
{
    /// <summary>
    /// Substitution table: symbol value v (see getcharvalue) owns slots 2v and 2v+1; a zero slot
    /// means there is no alternative.
    /// </summary>
    public static char[] charrndtable = new char[80];

    /// <summary>
    /// Maps a symbol value 0..37 back to its plain character; the last two entries stay zero.
    /// </summary>
    public static char[] chartable = new char[40];
    /// <summary>
    /// Checksum computed by the most recent encodestr call.
    /// </summary>
    public static int encodesafecode = 0;

    /// <summary>
    /// Slot 0 holds the checksum decodestr recomputed and slot 1 the one parsed from the message,
    /// for the latest call.
    /// </summary>
    public static int[] decodesafecode = new int[2];

    /// <summary>
    /// Nine-digit send counter recovered by the last decodestr whose checksum matched; a mismatch
    /// leaves it unchanged.
    /// </summary>
    public static int decodesendid = 0;
    //初始化需要的列表
    public static int initcharrndtables = 0;
    /// <summary>
    /// Counter passed to the last encodestr call.
    /// </summary>
    public static int lastsendcount = 0;
    public StringCode()
    {

    }
    /// <summary>
    /// Fills both tables once; the counter guard makes repeated calls return immediately. It must
    /// run first because getrndchar and resettocharrndtable read these arrays.
    /// </summary>
    static public void initcharrndtable()
    {
        if (initcharrndtables > 0)
        {
            return;
        }
        initcharrndtables++;
        int i = 0;
        // Clearing before filling leaves the unassigned slots zero, which getrndchar and
        // resettocharrndtable treat as empty.
        for (i = 0; i < charrndtable.Length; i++)
        {
            charrndtable[i] = (char)0;
            if (i < chartable.Length)
            {
                chartable[i] = (char)0;
            }
        }
        decodesafecode[0] = 0;
        decodesafecode[1] = 0;
        chartable[0] = "0"[0];
        chartable[1] = "1"[0];
        chartable[2] = "2"[0];
        chartable[3] = "3"[0];
        chartable[4] = "4"[0];
        chartable[5] = "5"[0];
        chartable[6] = "6"[0];
        chartable[7] = "7"[0];
        chartable[8] = "8"[0];
        chartable[9] = "9"[0];
        chartable[10] = "a"[0];
        chartable[11] = "b"[0];
        chartable[12] = "c"[0];
        chartable[13] = "d"[0];
        chartable[14] = "e"[0];
        chartable[15] = "f"[0];
        chartable[16] = "g"[0];
        chartable[17] = "h"[0];
        chartable[18] = "i"[0];
        chartable[19] = "j"[0];
        chartable[20] = "k"[0];
        chartable[21] = "l"[0];
        chartable[22] = "m"[0];
        chartable[23] = "n"[0];
        chartable[24] = "o"[0];
        chartable[25] = "p"[0];
        chartable[26] = "q"[0];
        chartable[27] = "r"[0];
        chartable[28] = "s"[0];
        chartable[29] = "t"[0];
        chartable[30] = "u"[0];
        chartable[31] = "v"[0];
        chartable[32] = "w"[0];
        chartable[33] = "x"[0];
        chartable[34] = "y"[0];
        chartable[35] = "z"[0];
        chartable[36] = "="[0];
        chartable[37] = "&"[0];
        // Pairs per value: digit 0 (value 0) can become 'L' or 'Z', while 'a' (value 10) always
        // becomes 'z' because both of its slots hold 'z'. A substitute character never appears in
        // two different pairs, so halving its index recovers the value.
        charrndtable[0] = "L"[0];//L 
        charrndtable[1] = "Z"[0];//Z 
        charrndtable[2] = "K"[0];//K 
        charrndtable[3] = "N"[0];//N 
        charrndtable[4] = "J"[0];//J 
        charrndtable[5] = "O"[0];//O 
        charrndtable[6] = "I"[0];//I 
        charrndtable[7] = "P"[0];//P 
        charrndtable[8] = "H"[0];//H 
        charrndtable[9] = "Q"[0];//Q 
        charrndtable[10] = "G"[0];//G 
        charrndtable[11] = "R"[0];//R 
        charrndtable[12] = "F"[0];//F 
        charrndtable[13] = "S"[0];//S 
        charrndtable[14] = "E"[0];//E 
        charrndtable[15] = "T"[0];//T 
        charrndtable[16] = "D"[0];//D 
        charrndtable[17] = "U"[0];//U 
        charrndtable[18] = "C"[0];//C 
        charrndtable[19] = "V"[0];//V 
        charrndtable[20] = "z"[0];//z 
        charrndtable[21] = "z"[0];//z 
        charrndtable[22] = "y"[0];//y 
        charrndtable[23] = "y"[0];//y 
        charrndtable[24] = "x"[0];//x 
        charrndtable[25] = "x"[0];//x 
        charrndtable[26] = "w"[0];//w 
        charrndtable[27] = "w"[0];//w 
        charrndtable[28] = "0"[0];//0 
        charrndtable[29] = "v"[0];//v 
        charrndtable[30] = "1"[0];//1 
        charrndtable[31] = "u"[0];//u 
        charrndtable[32] = "2"[0];//2 
        charrndtable[33] = "t"[0];//t 
        charrndtable[34] = "3"[0];//3 
        charrndtable[35] = "s"[0];//s 
        charrndtable[36] = "4"[0];//4 
        charrndtable[37] = "r"[0];//r 
        charrndtable[38] = "5"[0];//5 
        charrndtable[39] = "q"[0];//q 
        charrndtable[40] = "6"[0];//6 
        charrndtable[41] = "p"[0];//p 
        charrndtable[42] = "7"[0];//7 
        charrndtable[43] = "o"[0];//o 
        charrndtable[44] = "8"[0];//8 
        charrndtable[45] = "n"[0];//n 
        charrndtable[46] = "9"[0];//9 
        charrndtable[47] = "m"[0];//m 
        charrndtable[48] = "l"[0];//l 
        // Odd slots 49 to 71 stay zero, so the letters 'o' through 'z' (values 24 to 35) each have
        // a single substitute.
        charrndtable[50] = "k"[0];//k 
        charrndtable[52] = "j"[0];//j 
        charrndtable[54] = "i"[0];//i 
        charrndtable[56] = "h"[0];//h 
        charrndtable[58] = "g"[0];//g 
        charrndtable[60] = "f"[0];//f 
        charrndtable[62] = "e"[0];//e 
        charrndtable[64] = "d"[0];//d 
        charrndtable[66] = "c"[0];//c 
        charrndtable[68] = "b"[0]; //b 
        charrndtable[70] = "a"[0];//a 
        charrndtable[72] = "B"[0];//B 
        charrndtable[73] = "B"[0];//B 
        charrndtable[74] = "A"[0];//A 
        charrndtable[75] = "A"[0];//A 
    }
    private float RandomRange(int beginnumber, int endnumber)
    {
        // Adds one because Unity's integer Random.Range excludes its upper bound, which makes
        // endnumber reachable; the int result is widened to float.
        return UnityEngine.Random.Range(beginnumber, endnumber + 1);
    }

    /// <summary>
    /// Inverse of set0torndaz: turns every lowercase letter inside the range back into '0'. If the
    /// string is shorter than beginpos + checklen, it is returned unchanged.
    /// </summary>
    static public string setrndazto0(string checkstr, int beginpos, int checklen)
    {
        char[] setbuffer = checkstr.ToCharArray();
        int i = 0;
        if ((checkstr.Length >= beginpos + checklen))
        {
            for (i = beginpos; i < (beginpos + checklen); i++)
            {
                if ((setbuffer[i] >= "a"[0]) && (setbuffer[i] <= "z"[0]))
                {
                    setbuffer[i] = "0"[0];
                }
            }
        }
        string bufferstr = new string(setbuffer);
        return (bufferstr);
    }

    /// <summary>
    /// Replaces each '0' in the range with a random lowercase letter; integer Random.Range excludes
    /// the upper bound, so only 'a' through 'y' appear. The range must lie within the string.
    /// </summary>
    static public string set0torndaz(string checkstr, int beginpos, int checklen)
    {
        char[] setbuffer = checkstr.ToCharArray();
        int i = 0;
        for (i = beginpos; i < (beginpos + checklen); i++)
        {
            if ((setbuffer[i] == "0"[0]))
            {
                setbuffer[i] = (char)UnityEngine.Random.Range("a"[0], "z"[0]);
            }
        }
        string bufferstr = new string(setbuffer);
        return (bufferstr);

    }

    /// <summary>
    /// Substitutes each character in the range through getrndchar; because the pick is random, the
    /// same input can encode differently on each call.
    /// </summary>
    static public string settocharrndtable(string checkstr, int beginpos, int checklen)
    {
        char[] setbuffer = checkstr.ToCharArray();
        int i = 0;
        for (i = beginpos; i < beginpos + checklen; i++)
        {
            setbuffer[i] = getrndchar(setbuffer[i]);
        }
        string bufferstr = new string(setbuffer);
        return (bufferstr);
    }
    /// <summary>
    /// Inverse of settocharrndtable: finds the first table slot holding the character and replaces
    /// the character with chartable[slot / 2]. Characters absent from the table pass through
    /// unchanged; for example, 'Z' at slot 1 becomes chartable[0], which is '0'.
    /// </summary>
    static public string resettocharrndtable(string checkstr, int beginpos, int checklen)
    {
        char[] setbuffer = checkstr.ToCharArray();
        int i = 0;
        int j = 0;
        for (i = beginpos; i < beginpos + checklen; i++)
        {
            for (j = 0; j < charrndtable.Length; j++)
            {
                // Skips empty slots so that a character with code 0 is never matched against them.
                if ((charrndtable[j] != 0))
                {
                    if ((charrndtable[j] == setbuffer[i]))
                    {
                        setbuffer[i] = chartable[j / 2];
                        break;
                    }
                }
            }
        }
        string bufferstr = new string(setbuffer);
        return (bufferstr);
    }
    /// <summary>
    /// Swaps each adjacent pair starting at beginpos; with an odd length, the last character stays
    /// in place. Applying it twice over the same range restores the input, which is how decodestr
    /// undoes encodestr. For example, "abcde" becomes "badce".
    /// </summary>
    static public string changecharpos(string checkstr, int beginpos, int checklen)
    {
        char[] setbuffer = checkstr.ToCharArray();
        int i = 0;
        char temp;
        for (i = beginpos; i < beginpos + checklen; i = i + 2)
        {
            temp = setbuffer[i];
            if ((i + 1) < (beginpos + checklen))
            {
                setbuffer[i] = setbuffer[i + 1];
                setbuffer[i + 1] = temp;
            }
        }
        string bufferstr = new string(setbuffer);
        return (bufferstr);
    }

    /// <summary>
    /// Maps '0'-'9' to 0-9, 'a'-'z' to 10-35, '=' to 36 and '&amp;' to 37; any other character
    /// returns its own character code.
    /// </summary>
    static public int getcharvalue(char c)
    {
        int value = c;
        if ((value >= "a"[0]) && (value < ("z"[0] + 1)))
        {
            value = value - ("a"[0]);
            value = value + 10;
        }
        else
        if ((value >= "0"[0]) && (value <= ("9"[0])))
        {
            value = value - ("0"[0]);
        }
        else if ((value == "="[0])) //=
        {
            value = 36;
        }
        else if ((value == "&"[0])) //&
        {
            value = 37;
        }
        return (value);
    }

    /// <summary>
    /// Returns one of the two substitutes for c's value. It picks the odd slot when Random.Range(0,
    /// 99) gives 50 or more (49 of the 99 outcomes) and falls back to the even slot when the odd
    /// one is empty. A value above 37 returns c unchanged.
    /// </summary>
    static public char getrndchar(char c)
    {
        int randvalue = UnityEngine.Random.Range(0, 99);
        if ((randvalue < 50))
        {
            randvalue = 0;
        }
        else
        {
            randvalue = 1;
        }
        int setvalue = getcharvalue(c);
        if ((setvalue > 37))
        {
            return (c);
        }
        if ((randvalue == 0) || (charrndtable[setvalue * 2 + 1] == 0))
        {
            return (charrndtable[setvalue * 2]);
        }
        return (charrndtable[setvalue * 2 + 1]);
    }

    /// <summary>
    /// Returns 1 for ASCII letters and digits and 0 otherwise; decodestr uses it to skip leading
    /// separators.
    /// </summary>
    static public int isenornumchar(int checkchar)
    {
        int isenorchar = 0;
        if ((checkchar >= "a"[0]) && (checkchar < ("z"[0] + 1)))
        {
            isenorchar = 1;
        }
        else
        if ((checkchar >= "A"[0]) && (checkchar < ("Z"[0] + 1)))
        {
            isenorchar = 1;
        }
        else
        if ((checkchar >= "0"[0]) && (checkchar < ("9"[0] + 1)))
        {
            isenorchar = 1;
        }
        return isenorchar;
    }

    /// <summary>
    /// Reverses encodestr. After dropping leading non-alphanumeric characters and splitting off any
    /// "str=" tail, it unswaps pairs, undoes the substitution and turns the hidden digits back into
    /// '0'. In the layout, positions 0, 6-7, 12 and 17 onward are message text, 1-5 and 8-11 are
    /// the counter digits, and 13-16 are the checksum. It returns the message with its tail on a
    /// match and String.Empty on a mismatch.
    /// </summary>
    static public string decodestr(string sendstr)
    {
        int i = 0;
        int cutvalue = 0;
        if ((sendstr == null) || (sendstr.Length == 0))
        {
            return ("error:no parser");
        }
        int checkbuffer = sendstr[0];
        for (i = 0; i < sendstr.Length; i++)
        {
            checkbuffer = sendstr[i];
            if ((isenornumchar(checkbuffer) == 0))
            {
                cutvalue = cutvalue + 1;
            }
            else
            {
                break;
            }
        }
        if ((cutvalue > 0))
        {
            sendstr = sendstr.Substring(cutvalue, sendstr.Length - cutvalue);
        }
        string strbuffer = String.Empty;
        // The split must come before unswapping because encodestr appended the tail after its pair
        // swap and never substituted it.
        int posvalue = sendstr.IndexOf("str=");
        if ((posvalue >= 0))
        {
            strbuffer = sendstr.Substring(posvalue, sendstr.Length - posvalue);
            sendstr = sendstr.Substring(0, posvalue);
        }
        string checkstr = changecharpos(sendstr, 0, sendstr.Length);
        if ((checkstr != null))
        {
            checkstr = resettocharrndtable(checkstr, 0, checkstr.Length);
            // Only these digit fields had their zeros replaced by random letters, so only they are
            // reverted; letters elsewhere are message text.
            checkstr = setrndazto0(checkstr, 1, 5);
            checkstr = setrndazto0(checkstr, 8, 4);
            checkstr = setrndazto0(checkstr, 13, 4);
            // intstr rebuilds the nine counter digits, endstr the checksum, sendcheckstr the
            // original message, and appcheck the exact string that encodestr summed, which is
            // everything except the checksum field.
            string intstr = String.Empty + checkstr.Substring(1, 5) + checkstr.Substring(8, 4);
            string endstr = String.Empty + checkstr.Substring(13, 4);
            string sendcheckstr = String.Empty + checkstr.Substring(0, 1) + checkstr.Substring(6, 2) + checkstr.Substring(12, 1) + checkstr.Substring(17, checkstr.Length - 17) + strbuffer;
            string appcheck = String.Empty + checkstr.Substring(0, 13) + checkstr.Substring(17, checkstr.Length - 17);

            // Same checksum as encodestr, whose worked example applies here; the final modulo
            // 10000 keeps the result to four digits.
            int v1 = 0;
            int v2 = 1;
            for (i = 0; i < appcheck.Length; i++)
            {
                checkbuffer = getcharvalue(appcheck[i]);
                v1 += checkbuffer;
                if ((checkbuffer > 0) && (i % 2 == 0))
                {
                    v2 *= checkbuffer;
                    if ((v2 % 100) > 0)
                    {
                        v2 = v2 % 100;
                    }
                    else
                    {
                        if ((v2 / 100) > 0)
                            v2 = v2 / 100;
                    }
                }
            }
            v1 = v1 % 100;
            v2 = v2 % 100;
            v1 = v1 + v2 * 100;
            v1 = v1 % 10000;
            int iend = 0;
            // A field that fails to parse yields 0.
            Int32.TryParse(endstr, out iend);
            decodesafecode[0] = v1;
            decodesafecode[1] = iend;
            if (v1 == iend)
            {
                decodesendid = 0;
                // On a match, the counter is stored and the restored message is returned.
                Int32.TryParse(intstr, out decodesendid);
                return (sendcheckstr);
            }
        }
        return String.Empty;
    }

    /// <summary>
    /// Lowercases the input and moves any "str=" tail aside. It interleaves the zero-padded
    /// sendcount, inserts a checksum at position 13, then hides zeros, substitutes and swaps. The
    /// text before "str=" needs at least three characters.
    /// </summary>
    static public string encodestr(string sendstr, int sendcount)
    {
        int i = 0;
        string strbuffer = String.Empty;
        sendstr = String.Empty + sendstr.ToLower();

        int posvalue = sendstr.IndexOf("str=");
        lastsendcount = sendcount;
        if ((posvalue >= 0))
        {
            strbuffer = sendstr.Substring(posvalue, sendstr.Length - posvalue);
            sendstr = sendstr.Substring(0, posvalue);
            // The text after "str=" is converted from Encoding.Default bytes to UTF-8 bytes and
            // read back as UTF-8, then reattached after scrambling.
            string otherstr = strbuffer.Substring(4, strbuffer.Length - 4);
            Byte[] bytes = Encoding.Default.GetBytes(otherstr);
            Byte[] newBytes = Encoding.Convert(Encoding.Default, Encoding.GetEncoding("UTF-8"), bytes);
            string newValue = Encoding.UTF8.GetString(newBytes, 0, newBytes.Length);
            strbuffer = "str=" + newValue;
        }
        // For example, sendcount 1234 gives "000001234": "00000" follows character 0, and "1234"
        // follows characters 1 and 2.
        string sendcode = String.Format("{0:000000000}", sendcount);
        string buffercheck = String.Empty + sendstr[0] + sendcode.Substring(0, 5) + sendstr[1] + sendstr[2] + sendcode.Substring(5, 4) + sendstr.Substring(3, sendstr.Length - 3);

        // v1 sums all symbol values; v2 multiplies the nonzero values at even positions and keeps
        // the last two digits, or divides by 100 when those digits are 00. Example: values 12 then
        // 25 give v2 = 12, then 300, which reduces to 3. If all values sum to 345, v1 becomes 45 +
        // 3 * 100 = 345, sent as "0345".
        int v1 = 0;
        int v2 = 1;
        for (i = 0; i < buffercheck.Length; i++)
        {
            int vtmp = getcharvalue(buffercheck[i]);
            v1 += vtmp;
            if ((vtmp > 0) && (i % 2 == 0))
            {
                v2 *= vtmp;
                if ((v2 % 100) > 0)
                {
                    v2 = v2 % 100;
                }
                else
                {
                    if ((v2 / 100) > 0)
                        v2 = v2 / 100;
                }
            }
        }
        v1 = v1 % 100;
        v2 = v2 % 100;
        v1 = v1 + v2 * 100;

        encodesafecode = v1;
        string safecode = String.Format("{0:0000}", v1);
        // Inserting at index 13 puts the checksum after message character 3, which produces the
        // fixed layout that decodestr expects.
        string sendcheckstr = String.Empty + buffercheck.Substring(0, 13) + safecode + buffercheck.Substring(13, buffercheck.Length - 13);

        // Only zeros in the counter and checksum fields become random letters, which decodestr can
        // tell apart from digits.
        sendcheckstr = set0torndaz(sendcheckstr, 1, 5);
        sendcheckstr = set0torndaz(sendcheckstr, 8, 4);
        sendcheckstr = set0torndaz(sendcheckstr, 13, 4);

        // Substitution comes before the swap, and the tail is appended afterwards, so the tail is
        // neither substituted nor swapped.
        sendcheckstr = settocharrndtable(sendcheckstr, 0, sendcheckstr.Length);
        sendcheckstr = changecharpos(sendcheckstr, 0, sendcheckstr.Length);
        sendcheckstr = sendcheckstr + strbuffer;

        return (sendcheckstr);
    }

    /// <summary>
    /// Encodes the UTF-8 text as Base64 and sums its character codes at even and odd positions
    /// separately, each modulo 10000. Both sums are written as four digits, substituted through
    /// charrndtable and placed in front. Every adjacent pair of the whole string is then swapped.
    /// </summary>
    static public string encodebase64str(string decodestr)
    {
        int i = 0;
        Byte[] encbuff = System.Text.Encoding.UTF8.GetBytes(decodestr);
        string encstr = System.Convert.ToBase64String(encbuff);
        char[] chrtemp = encstr.ToArray();
        int i1 = 0;
        int i2 = 0;
        // Even indices add to i1 and odd indices to i2; for an odd-length string, the last
        // character counts toward i1.
        for (i = 0; i < chrtemp.Length; i = i + 2)
        {
            int i3 = chrtemp[i];
            i1 += i3;
            if ((i + 1) < chrtemp.Length)
            {
                i3 = chrtemp[i + 1];
                i2 += i3;
            }
        }
        i1 = i1 % 10000;
        i2 = i2 % 10000;
        string icheckstr = String.Empty + String.Format("{0:0000}", i1) + String.Empty + String.Format("{0:0000}", i2);
        string appcheckstr = settocharrndtable(icheckstr, 0, icheckstr.Length);

        // The prefix has eight characters, an even count, so the pair swap never mixes prefix
        // characters with Base64 characters.
        encstr = String.Empty + appcheckstr + encstr;
        chrtemp = encstr.ToArray();
        for (i = 0; i < chrtemp.Length; i = i + 2)
        {
            if ((i + 1) < chrtemp.Length)
            {
                char btemp = chrtemp[i + 1];
                chrtemp[i + 1] = chrtemp[i];
                chrtemp[i] = btemp;
            }
        }
        string sendcheckstr = new string(chrtemp);
        return (sendcheckstr);
    }

    /// <summary>
    /// Reverses encodebase64str: unswaps the string, restores the eight check digits, recomputes
    /// both sums over the Base64 part and decodes it only when both match. Otherwise, or when the
    /// input is under nine characters, it returns "nodata".
    /// </summary>
    static public string decodebase64str(string encodestr)
    {
        if ((encodestr.Length < (9)))
        {
            return ("nodata");
        }
        int i = 0;
        int charbuffer = 0;
        char[] chrtemp = encodestr.ToArray();
        char[] chrtemp2 = encodestr.ToArray();

        int chrlen = chrtemp.Length;
        //for odd numbers, the int value is oushu
        for (i = 0; i < chrlen; i = i + 2)
        {
            if ((i + 1) < chrlen)
            {
                charbuffer = chrtemp[i + 1];
                chrtemp[i + 1] = chrtemp[i];
                chrtemp[i] = (char)charbuffer;
            }
        }
        // The Base64 part is taken from the still-swapped input and unswapped on its own; because
        // 8 is even, the pairs line up, so chrtemp2 equals chrtemp from index 8 onward.
        string otherstr = encodestr.Substring(8, encodestr.Length - (8));

        chrtemp2 = otherstr.ToArray();
        int chrlen2 = chrtemp2.Length;

        //for odd numbers, the int value is oushu
        for (i = 0; i < chrlen2; i = i + 2)
        {
            if ((i + 1) < chrlen2)
            {
                charbuffer = chrtemp2[i + 1];
                chrtemp2[i + 1] = chrtemp2[i];
                chrtemp2[i] = (char)charbuffer;
            }
        }

        string icheckstr = String.Empty;
        string icheckstr2 = String.Empty;

        // The first four unswapped characters hold the even-position sum, and the next four hold
        // the odd-position sum.
        for (i = 0; i < 4; i++)
        {
            icheckstr += chrtemp[i];
            icheckstr2 += chrtemp[i + 4];
        }

        icheckstr = resettocharrndtable(icheckstr, 0, icheckstr.Length);
        icheckstr2 = resettocharrndtable(icheckstr2, 0, icheckstr2.Length);

        int i1 = 0;
        int i2 = 0;
        // Starting at index 8 keeps the same parity as the encoder, which counted from index 0 of
        // the Base64 text.
        for (i = 8; i < chrlen; i = i + 2)
        {
            charbuffer = chrtemp[i];
            i1 += charbuffer;
            //for odd numbers(encstr.Length is odd numbers), ignore the last char
            if ((i + 1) < chrlen)
            {
                charbuffer = chrtemp[i + 1];
                i2 += charbuffer;
            }
        }

        i1 = i1 % 10000;
        i2 = i2 % 10000;

        // Both checks compare formatted four-digit strings, so the leading zeros must match as
        // well.
        if (String.Compare(String.Format("{0:0000}", i1), icheckstr) == 0)
        {
            if (String.Compare(String.Format("{0:0000}", i2), icheckstr2) == 0)
            {
                otherstr = new string(chrtemp2);
                Byte[] decbuff = Convert.FromBase64String(otherstr);
                string decstr = Encoding.UTF8.GetString(decbuff);
                return (decstr);
            }
        }

        return ("nodata");
    }

}
