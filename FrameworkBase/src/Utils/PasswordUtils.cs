/*
 * Reversibly scrambles a string and restores it. Encode repeats the text under changing XOR masks,
 * records each character together with its position in sorted order, and then chains and masks the
 * result. Decode undoes those steps in reverse order. Encoded strings always have even length,
 * twice the number of scrambled characters.
 */
using System;
using System.Text;

namespace FrameworkBase.Utils
{
  public static class PasswordUtils
  {
    private static int DECODED_MAX_LEN = 50;
    private static int SHIFT_CONST = 258;
    private static int START_SHIFT = 58;

    /// <summary>
    /// Removes the length mask, then the chained XOR from the end backwards, then puts each
    /// character back at its stored 1-based position. The last restored character is the pass
    /// count, from which the original length follows. Input that cannot be unpacked surfaces as
    /// ArgumentException.
    /// </summary>
    public static string Decode(string aString)
    {
      try
      {
        StringBuilder arr1 = new StringBuilder(aString);
        for (int i = 0; i < arr1.Length; i++)
          arr1[i] = (char)(arr1[i] ^ aString.Length);
          
        StringBuilder arr2 = new StringBuilder(arr1.ToString());
        for (int i = arr2.Length - 1; i > 0; i--)
          arr2[i - 1] = (char)(arr2[i - 1] ^ arr2[i]);
          
				StringBuilder arr3 = new StringBuilder();
        arr3.Append('*', arr2.Length / 2);
        for (int i = 1; i < arr2.Length; i = i + 2)
          arr3[arr2[i] - 1] = arr2[i - 1];
          
				// For "ab", 28 restored characters ending in 9 give (28 - 1) / 9 = 3, so after the
				// first pass's mask is removed, two characters are returned.
				int resLen = arr3[arr3.Length - 1];
				resLen = (arr3.Length - 1) / resLen;
				for (int i = 0; i < resLen - 1; i++)
          arr3[i] = (char)(arr3[i] ^ START_SHIFT ^ (i + 1));

        return arr3.ToString().Substring(0, resLen - 1);
      }
      catch (Exception e)
      {
        throw new ArgumentException("Not correct encoded string entered", e);
      }
    }

    public static string Encode(string aString)
    {
      if (aString == null)
        return null;
      
			// the last digit of the length is always appended: Decode drops it
			string temp = aString.Length.ToString();
			aString = aString + temp[temp.Length - 1];

      StringBuilder arr1 = new StringBuilder();
      int shCnst;
      int shIndex = START_SHIFT;

      int sh = 0;
      // Passes repeat until at least 25 characters exist. For "ab" plus its length digit, three
      // characters per pass take 9 passes and give 27 characters; the pass count 9 becomes the
      // 28th.
      while (arr1.Length < DECODED_MAX_LEN / 2)
      {      
        shCnst = 0;
        
        for (; shCnst < aString.Length; shCnst++)
          arr1.Append((char)(aString[shCnst] ^ shIndex ^ (shCnst + 1)));
        
        sh++;  
        shIndex += SHIFT_CONST;
      }

      arr1.Append((char)sh);
      
      bool swap = true;      
      StringBuilder arr2 = new StringBuilder(arr1.ToString());
      char ch;
      
      while (swap)
      {
        swap = false;
        
        for (shCnst = 0; shCnst < arr2.Length - 1; shCnst++)
        {
          if (arr2[shCnst] > arr2[shCnst + 1])
          {
            ch = arr2[shCnst];
            arr2[shCnst] = arr2[shCnst + 1];
            arr2[shCnst + 1] = ch;
            swap = true;
          }
        }
      }
      
      StringBuilder arr3 = new StringBuilder(arr2.Length * 2);
      int index;
      int shiftIndex = -1;

      for (shCnst = 0; shCnst < arr2.Length; shCnst++)
      {
        // Equal characters sit together after the sort, so the search resumes after the last match
        // and each duplicate gets its own position.
        if (shCnst == 0 || arr2[shCnst] != arr2[shCnst - 1])
          shiftIndex = -1;
          
        index = shiftIndex + 1;
        for(; index < arr1.Length; index++)
          if (arr2[shCnst] == arr1[index])
            break;
        
        shiftIndex = index;
            
        arr3.Append(arr2[shCnst]);
        arr3.Append((char)(shiftIndex + 1));
      }
      
      StringBuilder arr4 = new StringBuilder(arr3.Length);
      for (shCnst = 0; shCnst < arr3.Length - 1; shCnst++)
        arr4.Append((char)(arr3[shCnst] ^ arr3[shCnst + 1]));
      
      arr4.Append(arr3[arr3.Length - 1]);
      
      StringBuilder arr5 = new StringBuilder(arr4.Length);
      for (shCnst = 0; shCnst < arr4.Length; shCnst++)
        arr5.Append((char)(arr4[shCnst] ^ arr4.Length));

      return arr5.ToString();
    }
  }
}
