/*
 * Exercises the StringUtils helpers with NUnit assertions. The helpers covered are string
 * repetition, enum prefix handling, charset filtering, capitalisation, phone, e-mail and URL
 * validation, splitting and joining of delimiter-separated strings, and JavaScript string
 * escaping. Most test methods pass literal inputs to one helper and compare the result with a
 * literal expectation, so the expected values also record how empty delimiters, trailing
 * delimiters and null arguments are handled. Error cases share one pattern: a try/catch sets a
 * local flag only when the caught exception has the required type, and the flag is then asserted.
 * The fixture has no fields, so its methods share no state and need no call order.
 */
using System;
using NUnit.Framework;
using FrameworkBase.Exceptions;

namespace FrameworkBase.Utils.Test
{
    [TestFixture]
    public class StringUtilsTest
    {
        /// <summary>
        /// StringRepeat must throw ExceptionFramework for a negative count with any string, and for
        /// a null string with any count. Otherwise it concatenates the string count times, so an
        /// empty string or a zero count yields "".
        /// </summary>
        [Test]
        public void StringRepeat_Test()
        {
            // The flag is asserted after the try/catch. If StringRepeat returned "" without
            // throwing, AreEqual would pass but the flag would stay false. If it returned anything
            // else, the NUnit assertion exception would be caught, but that exception is not
            // ExceptionFramework. So a case passes only when StringRepeat itself throws
            // ExceptionFramework.
            bool b = false;
            try
            {
                Assert.AreEqual(@"", StringUtils.StringRepeat(@"AB", -1));
            }
            catch(Exception ex)
            {
                b = ex is ExceptionFramework; 
            }
            Assert.IsTrue(b);

            // Each block resets the flag first; otherwise a true left over from the previous case
            // would let this case pass without a throw.
            b = false;
            try
            {
                Assert.AreEqual(@"", StringUtils.StringRepeat(@"-", -1));
            }
            catch (Exception ex)
            {
                b = ex is ExceptionFramework;
            }
            Assert.IsTrue(b);

            b = false;
            try
            {
                // An empty string with a negative count still throws, so the count check applies
                // even when there is nothing to repeat.
                Assert.AreEqual(@"", StringUtils.StringRepeat(@"", -1));
            }
            catch (Exception ex)
            {
                b = ex is ExceptionFramework;
            }
            Assert.IsTrue(b);

            b = false;
            try
            {
                Assert.AreEqual(@"", StringUtils.StringRepeat(@"test", -1));
            }
            catch (Exception ex)
            {
                b = ex is ExceptionFramework;
            }
            Assert.IsTrue(b);

            b = false;
            try
            {
                // Null with a zero count throws, so null is rejected even where the result would
                // otherwise be empty.
                Assert.AreEqual(@"", StringUtils.StringRepeat(null, 0));
            }
            catch (Exception ex)
            {
                b = ex is ExceptionFramework;
            }
            Assert.IsTrue(b);

            b = false;
            try
            {
                Assert.AreEqual(@"", StringUtils.StringRepeat(null, 1));
            }
            catch (Exception ex)
            {
                b = ex is ExceptionFramework;
            }
            Assert.IsTrue(b);

            b = false;
            try
            {
                // Both arguments are invalid here; the case only needs some ExceptionFramework,
                // not a particular check to fire first.
                Assert.AreEqual(@"", StringUtils.StringRepeat(null, -1));
            }
            catch (Exception ex)
            {
                b = ex is ExceptionFramework;
            }
            Assert.IsTrue(b);

            b = false;
            try
            {
                Assert.AreEqual(@"", StringUtils.StringRepeat(null, 2));
            }
            catch (Exception ex)
            {
                b = ex is ExceptionFramework;
            }
            Assert.IsTrue(b);

            b = false;
            try
            {
                Assert.AreEqual(@"", StringUtils.StringRepeat(null, 5));
            }
            catch (Exception ex)
            {
                b = ex is ExceptionFramework;
            }
            Assert.IsTrue(b);

            b = false;

            // An empty string repeated any non-negative number of times stays empty.
            Assert.AreEqual(@"", StringUtils.StringRepeat(@"", 0));
            Assert.AreEqual(@"", StringUtils.StringRepeat(@"", 1));
            Assert.AreEqual(@"", StringUtils.StringRepeat(@"", 3));
            // A zero count gives "" for any non-null string.
            Assert.AreEqual(@"", StringUtils.StringRepeat(@"-", 0));
            Assert.AreEqual(@"-", StringUtils.StringRepeat(@"-", 1));
            Assert.AreEqual(@"--", StringUtils.StringRepeat(@"-", 2));
            Assert.AreEqual(@"-----", StringUtils.StringRepeat(@"-", 5));
            Assert.AreEqual(@"", StringUtils.StringRepeat(@"AB", 0));
            Assert.AreEqual(@"AB", StringUtils.StringRepeat(@"AB", 1));
            Assert.AreEqual(@"ABAB", StringUtils.StringRepeat(@"AB", 2));
            // Worked case: "AB" (2 chars) repeated 5 times gives 10 chars, "ABABABABAB".
            Assert.AreEqual(@"ABABABABAB", StringUtils.StringRepeat(@"AB", 5));
            Assert.AreEqual(@"", StringUtils.StringRepeat(@"test", 0));
            Assert.AreEqual(@"test", StringUtils.StringRepeat(@"test", 1));
            Assert.AreEqual(@"testtest", StringUtils.StringRepeat(@"test", 2));
            Assert.AreEqual(@"testtesttesttesttest", StringUtils.StringRepeat(@"test", 5));
        }

        /// <summary>
        /// EnumValuePrefixDelete drops the leading run of lower-case letters and keeps everything
        /// from the first upper-case letter on.
        /// </summary>
        [Test]
        public void EnumValuePrefixDelete_Test()
        {
            Assert.IsTrue(StringUtils.EnumValuePrefixDelete(@"") == @"");
            // A string with no upper-case letter is all prefix, so "a" and "chargeback" both give
            // "".
            Assert.IsTrue(StringUtils.EnumValuePrefixDelete(@"a") == @"");
            // With no lower-case run at the start, nothing is removed.
            Assert.IsTrue(StringUtils.EnumValuePrefixDelete(@"A") == @"A");
            Assert.IsTrue(StringUtils.EnumValuePrefixDelete(@"ChargeBack") == @"ChargeBack");
            Assert.IsTrue(StringUtils.EnumValuePrefixDelete(@"chargeback") == @"");
            // Worked case: in "tsChargeBack" the run "ts" ends at 'C', leaving "ChargeBack"; later
            // lower-case letters are kept.
            Assert.IsTrue(StringUtils.EnumValuePrefixDelete(@"tsChargeBack") == @"ChargeBack");
            Assert.IsTrue(StringUtils.EnumValuePrefixDelete(@"crBoth") == @"Both");
        }

        [Test]
        public void EnumPrefixGet_Test()
        {
            // The expected prefix for typeof(EditBoxMode) is "ebm", the lower-case initials of the
            // three capitalised parts of that type name.
            Assert.IsTrue(StringUtils.EnumPrefixGet(typeof(EditBoxMode)) == "ebm");
        }


        /// <summary>
        /// StringCharsetStrip deletes every character of the first argument that appears anywhere
        /// in the second, keeping the rest in order.
        /// </summary>
        public void StringCharsetStrip_Test()
        {
            // Worked case: removing all of '*', ';', '|' and '@' from "*;|@123***456@|;*7" leaves
            // only the digits "1234567".
            Assert.IsTrue(StringUtils.StringCharsetStrip("*;|@123***456@|;*7", "*;|@") == @"1234567");
            // Matching is case-sensitive: "abcd" has no character from "ABCD", so it comes back
            // unchanged.
            Assert.IsTrue(StringUtils.StringCharsetStrip(@"abcd", @"ABCD") == @"abcd");
            Assert.IsTrue(StringUtils.StringCharsetStrip(@"", @"") == @"");
            Assert.IsTrue(StringUtils.StringCharsetStrip(@"A", @"ABC") == @"");
            Assert.IsTrue(StringUtils.StringCharsetStrip(@"XYZ", @"ABC") == @"XYZ");
            Assert.IsTrue(StringUtils.StringCharsetStrip(@"XAYCZ", @"ABC") == @"XYZ");
            // An empty charset removes nothing.
            Assert.IsTrue(StringUtils.StringCharsetStrip(@"XAYCZ", @"") == @"XAYCZ");
            Assert.IsTrue(StringUtils.StringCharsetStrip(@"", @"ABC") == @"");
        }

        /// <summary>
        /// StringCharsetLimit is the complement of StringCharsetStrip: it keeps only the characters
        /// found in the charset.
        /// </summary>
        public void StringCharsetLimit_Test()
        {
            // Worked case: from "*;|@123***456@|;*7" only the punctuation survives, in its
            // original order, giving "*;|@***@|;*".
            Assert.IsTrue(StringUtils.StringCharsetLimit(@"*;|@123***456@|;*7", @"*;|@") == @"*;|@***@|;*");
            Assert.IsTrue(StringUtils.StringCharsetLimit(@"abcd", @"ABCD") == @"");
            Assert.IsTrue(StringUtils.StringCharsetLimit(@"", @"") == @"");
            Assert.IsTrue(StringUtils.StringCharsetLimit(@"A", @"ABC") == @"A");
            Assert.IsTrue(StringUtils.StringCharsetLimit(@"XYZ", @"ABC") == @"");
            // "XAYCZ" splits between the two helpers: Limit keeps "AC" here, and Strip keeps "XYZ"
            // for the same input.
            Assert.IsTrue(StringUtils.StringCharsetLimit(@"XAYCZ", @"ABC") == @"AC");
            // An empty charset keeps nothing, the reverse of Strip, which returns the input
            // unchanged.
            Assert.IsTrue(StringUtils.StringCharsetLimit(@"XAYCZ", @"") == @"");
            Assert.IsTrue(StringUtils.StringCharsetLimit(@"", @"ABC") == @"");
        }

        /// <summary>
        /// StringCapitalize upper-cases the first letter of each word and lower-cases the rest of
        /// the word. It drops leading whitespace and keeps separators such as space, tab and comma.
        /// </summary>
        public void StringCapitalize_Test()
        {
            Assert.IsTrue(StringUtils.StringCapitalize(@"") == @"");
            // "1st" stays as it is because its first character is a digit. "qwEt" after the tab
            // becomes "Qwet", which shows that tab separates words.
            Assert.IsTrue(StringUtils.StringCapitalize("123 1st Last\tqwEt") == "123 1st Last\tQwet");
            Assert.IsTrue(StringUtils.StringCapitalize(@" s fhg") == @"S Fhg");
            // The comma also starts a new word: "DGH,JD" becomes "Dgh,Jd".
            Assert.IsTrue(StringUtils.StringCapitalize(@"S DGH,JD") == @"S Dgh,Jd");
        }
        /// <summary>
        /// WordCapitalize treats the whole string as a single word: the first character is
        /// upper-cased, everything after it is lower-cased, and leading whitespace is dropped.
        /// </summary>
        public void WordCapitalize_Test()
        {
            Assert.IsTrue(StringUtils.WordCapitalize(@"") == @"");
            // "Last" becomes "last" because only the first character of the string may stay
            // capital, and that character, '1', has no case.
            Assert.IsTrue(StringUtils.WordCapitalize("123 1st Last\tqwEt") == "123 1st last\tqwet");
            Assert.IsTrue(StringUtils.WordCapitalize(@" s fhg") == @"S fhg");
            Assert.IsTrue(StringUtils.WordCapitalize(@"S DGH,JD") == @"S dgh,jd");
        }

        /// <summary>
        /// PhoneNumberValidate accepts 7-digit local numbers or 10-digit numbers with an area code.
        /// Groups may be separated by a hyphen, space or tab, or not at all, and "+1" may appear in
        /// front.
        /// </summary>
        [Test]
        public void PhoneNumberValidateTest()
        {
            // A seven-digit local number may use a hyphen, a space or no separator.
            Assert.IsTrue(StringUtils.PhoneNumberValidate(@"456-7890"));
            Assert.IsTrue(StringUtils.PhoneNumberValidate(@"456 7890"));
            Assert.IsTrue(StringUtils.PhoneNumberValidate(@"4567890"));
            Assert.IsTrue(StringUtils.PhoneNumberValidate(@"123-456-7890"));
            Assert.IsTrue(StringUtils.PhoneNumberValidate("123\t456 7890"));
            Assert.IsTrue(StringUtils.PhoneNumberValidate(@"1234567890"));
            // The area code may be wrapped in parentheses, with no space before the next group.
            Assert.IsTrue(StringUtils.PhoneNumberValidate(@"(123)456-7890"));
            Assert.IsTrue(StringUtils.PhoneNumberValidate(@"(123)456 7890"));
            Assert.IsTrue(StringUtils.PhoneNumberValidate(@"(123)4567890"));
            // "+1" may come directly before the parenthesised area code or be followed by a space
            // or tab.
            Assert.IsTrue(StringUtils.PhoneNumberValidate(@"+1(123)4567890"));
            Assert.IsTrue(StringUtils.PhoneNumberValidate(@"+1(123)456-7890"));
            Assert.IsTrue(StringUtils.PhoneNumberValidate(@"+1(123)456 7890"));
            Assert.IsTrue(StringUtils.PhoneNumberValidate(@"+1(123) 456 7890"));
            Assert.IsTrue(StringUtils.PhoneNumberValidate(@"+1 123-456-7890"));
            Assert.IsTrue(StringUtils.PhoneNumberValidate(@"+1 123 456-7890"));
            Assert.IsTrue(StringUtils.PhoneNumberValidate("+1\t123 456 7890"));
            // "+1" immediately followed by ten digits is accepted.
            Assert.IsTrue(StringUtils.PhoneNumberValidate(@"+11234567890"));
            // An empty string is rejected.
            Assert.IsFalse(StringUtils.PhoneNumberValidate(@""));
            // Eleven digits are too many, whether or not "+1" is in front.
            Assert.IsFalse(StringUtils.PhoneNumberValidate(@"+112345678900"));
            Assert.IsFalse(StringUtils.PhoneNumberValidate(@"12345678900"));
            // Underscore is not an allowed separator, and this input has only nine digits.
            Assert.IsFalse(StringUtils.PhoneNumberValidate(@"123-456_789"));
            Assert.IsFalse(StringUtils.PhoneNumberValidate(@"?@#*/*-"));
            // A leading hyphen is rejected even though the rest would be valid.
            Assert.IsFalse(StringUtils.PhoneNumberValidate(@"-123-456-7890"));            
        }

        /// <summary>
        /// EmailValidate accepts an address, optionally inside angle brackets. The address may be
        /// preceded by one bare word or by any number of parenthesised comments, with or without
        /// spaces between them.
        /// </summary>
        [Test]
        public void EmailValidateTest()
        {
            // A parenthesised comment may be followed by a space or run directly into the address.
            Assert.IsTrue(StringUtils.EmailValidate(@"(Name) name@name.com"));
            // A single bare word before an angle-bracketed address is accepted, with or without a
            // space.
            Assert.IsTrue(StringUtils.EmailValidate(@"Name <name@name.com>"));
            Assert.IsTrue(StringUtils.EmailValidate(@"(Name)name@name.com"));
            Assert.IsTrue(StringUtils.EmailValidate(@"Name name@name.com"));
            // Several comments are allowed before the address, and a comment may contain spaces.
            Assert.IsTrue(StringUtils.EmailValidate(@"(Name Name) (Name)<name@name.com>"));
            Assert.IsTrue(StringUtils.EmailValidate(@"(Name)<name@name.com>"));
            Assert.IsTrue(StringUtils.EmailValidate(@"(Name)(Name)<name@name.com>"));
            Assert.IsTrue(StringUtils.EmailValidate(@"<name@name.com>"));
            Assert.IsTrue(StringUtils.EmailValidate(@"(Name) name.name@name.name.com"));
            // The local part may contain '+', '-' and '.'. Domain labels may contain '_' and
            // digits.
            Assert.IsTrue(StringUtils.EmailValidate(@"(Name) na+me.nam-e@na_me.na123me.com"));
            // A two-letter top-level domain is accepted.
            Assert.IsTrue(StringUtils.EmailValidate(@"name.nam-e@na_me.na123me.co"));
            Assert.IsTrue(StringUtils.EmailValidate(@"Name<name@name.com>"));

            // Two bare words before the address are rejected, and so is a bare word followed by a
            // comment.
            Assert.IsFalse(StringUtils.EmailValidate(@"Name Name name@name.com"));
            Assert.IsFalse(StringUtils.EmailValidate(@"Name (Name) name@name.com"));
            // Angle brackets must be balanced; a lone '<' or lone '>' fails.
            Assert.IsFalse(StringUtils.EmailValidate(@"(Name)<name@name.com"));
            Assert.IsFalse(StringUtils.EmailValidate(@"(Name)name@name.com>"));
            // Parentheses must be balanced as well.
            Assert.IsFalse(StringUtils.EmailValidate(@"Name)name@name.com"));
            Assert.IsFalse(StringUtils.EmailValidate(@"(Name name@name.com"));

            // A name inside angle brackets or square brackets is not a valid prefix.
            Assert.IsFalse(StringUtils.EmailValidate(@"<Name> name@name.com"));
            Assert.IsFalse(StringUtils.EmailValidate(@"<Name>name@name.com"));
            Assert.IsFalse(StringUtils.EmailValidate(@"[Name] name@name.com"));
            // The local part must start with a letter; "#$n", "9" and "_" all fail at the first
            // character.
            Assert.IsFalse(StringUtils.EmailValidate(@"#$n@name.com"));
            Assert.IsFalse(StringUtils.EmailValidate(@"#$<n@name.com"));
            Assert.IsFalse(StringUtils.EmailValidate(@"#$<n@name.com>"));
            Assert.IsFalse(StringUtils.EmailValidate(@"#$ n@name.com>"));
            Assert.IsFalse(StringUtils.EmailValidate(@"9@name.com"));
            Assert.IsFalse(StringUtils.EmailValidate(@"_@name.com"));
            // A one-letter top-level domain is rejected.
            Assert.IsFalse(StringUtils.EmailValidate(@"name@name.c"));
            // A comma inside the domain is rejected.
            Assert.IsFalse(StringUtils.EmailValidate(@"n@n,ame.com"));


            // An '@' inside the comment makes the whole string invalid.
            Assert.IsFalse(StringUtils.EmailValidate(@"(Na@me) name@name.com"));

        }

        [Test]
        public void URLValidateTest()
        {
            Assert.IsTrue(StringUtils.URLValidate(@"www.zalnerix.com"));
            Assert.IsTrue(StringUtils.URLValidate(@"http://www.zalnerix.com"));
            Assert.IsTrue(StringUtils.URLValidate(@"https://www.zalnerix.com"));
            Assert.IsTrue(StringUtils.URLValidate(@"www.bit.impulse.com"));
            // A bare trailing slash and slash-separated path segments are accepted.
            Assert.IsTrue(StringUtils.URLValidate(@"www.zalnerix.com/"));
            Assert.IsTrue(StringUtils.URLValidate(@"www.bit/i/m/pulse/com"));
            // A numeric port after the host is accepted, both here and in the cases below.
            Assert.IsTrue(StringUtils.URLValidate(@"www.bit.im:987/pulse"));
            // After '?', the query may contain arbitrary punctuation such as '!', '@', '#' and
            // '$'.
            Assert.IsTrue(StringUtils.URLValidate(@"www.bit.im:54/pulse?com!@#$Yjhsdlif"));
            Assert.IsTrue(StringUtils.URLValidate(@"www.bit.im:54/pul;se?co;m"));
            // '+' in the path and '&' and ';' between query pairs are accepted.
            Assert.IsTrue(StringUtils.URLValidate(@"www.bit.im:54/pul+s/e?com=sdf&sd=sds;sd"));

            Assert.IsFalse(StringUtils.URLValidate(@"www.bit/impulse.com"));
            // A host with no dot, or with a one-letter last label, is rejected.
            Assert.IsFalse(StringUtils.URLValidate(@"zalnerix"));
            Assert.IsFalse(StringUtils.URLValidate(@"zalnerix.c"));
            // A two-label host followed by a port and a path is accepted.
            Assert.IsTrue(StringUtils.URLValidate(@"www.bit:987/impulse"));
            // A host with no dot, followed by stray punctuation, is rejected.
            Assert.IsFalse(StringUtils.URLValidate(@"www/bit/impulse/com!@#"));
        }


        /// <summary>
        /// NVS_Split cuts the first argument at the first occurrence of the second and writes the
        /// parts to name and value through ref parameters. A null for either argument throws
        /// ExceptionFramework.
        /// </summary>
        [Test]
        public void NVS_Split()
        {
            // Both variables need a value before they can be passed by ref. Each later call is
            // asserted on both, which shows both are overwritten on every call.
            string name = null, value = null;
            bool b = false;
            try
            {
                StringUtils.NVS_Split(null, @"", ref name, ref value);
            }
            catch(Exception e)
            {
                b = e is ExceptionFramework;
            }
            Assert.IsTrue(b);
            
            b = false;
            try
            {
                StringUtils.NVS_Split(@"", null, ref name, ref value);
            }
            catch (Exception e)
            {
                b = e is ExceptionFramework;
            }
            Assert.IsTrue(b);
            
            
            b = false;
            try
            {
                StringUtils.NVS_Split(null, null, ref name, ref value);
            }
            catch (Exception e)
            {
                b = e is ExceptionFramework;
            }
            Assert.IsTrue(b);
            
            
            // Empty input gives two empty parts, however long the delimiter is.
            StringUtils.NVS_Split(@"", @"", ref name, ref value);
            Assert.IsTrue(name == @"" && value == @"");
            StringUtils.NVS_Split(@"", @"tra-la-la", ref name, ref value);
            Assert.IsTrue(name == @"" && value == @"");
            // An empty delimiter does not split: the whole input becomes the name and the value is
            // "".
            StringUtils.NVS_Split(@"tra-la-la", @"", ref name, ref value);
            Assert.IsTrue(name == @"tra-la-la" && value == @"");
            // Only the first delimiter splits: "tra-la-la" becomes "tra" and "la-la".
            StringUtils.NVS_Split(@"tra-la-la", @"-", ref name, ref value);
            Assert.IsTrue(name == @"tra" && value == @"la-la");
            // When the delimiter is absent, the whole input becomes the name and the value is "".
            StringUtils.NVS_Split(@"tra-la-la", @"=", ref name, ref value);
            Assert.IsTrue(name == @"tra-la-la" && value == @"");
            StringUtils.NVS_Split(@"a", @"=", ref name, ref value);
            Assert.IsTrue(name == @"a" && value == @"");
            // Input equal to the delimiter gives an empty name and an empty value.
            StringUtils.NVS_Split(@"=", @"=", ref name, ref value);
            Assert.IsTrue(name == @"" && value == @"");
            StringUtils.NVS_Split(@"a", @"", ref name, ref value);
            Assert.IsTrue(name == @"a" && value == @"");
        }

        /// <summary>
        /// NVDS_ToNamesAndValues takes the text, a pair delimiter and a name/value delimiter. It
        /// splits the text into pairs, then splits each pair as NVS_Split does. The two output
        /// arrays always have equal length and at least one entry in these cases.
        /// </summary>
        [Test]
        public void NVDS_ToNamesAndValues_Test()
        {
            string[] name, value;
            // Empty text gives one empty pair, not empty arrays.
            StringUtils.NVDS_ToNamesAndValues(@"", @"", @"", out name, out value);
            Assert.IsTrue(name.Length == 1 && name[0] == @"");
            Assert.IsTrue(value.Length == 1 && value[0] == @"");
            StringUtils.NVDS_ToNamesAndValues(@"n", @"", @"", out name, out value);
            Assert.IsTrue(name.Length == 1 && name[0] == @"n");
            Assert.IsTrue(value.Length == 1 && value[0] == @"");
            // An empty name/value delimiter leaves each pair whole as a name: "n=v" is not split.
            StringUtils.NVDS_ToNamesAndValues(@"n=v", @"", @"", out name, out value);
            Assert.IsTrue(name.Length == 1 && name[0] == @"n=v");
            Assert.IsTrue(value.Length == 1 && value[0] == @"");
            // An empty pair delimiter gives a single pair, which is still split on "=".
            StringUtils.NVDS_ToNamesAndValues(@"n=v", @"", @"=", out name, out value);
            Assert.IsTrue(name.Length == 1 && name[0] == @"n");
            Assert.IsTrue(value.Length == 1 && value[0] == @"v");
            StringUtils.NVDS_ToNamesAndValues(@"n=v", @"|", @"=", out name, out value);
            Assert.IsTrue(name.Length == 1 && name[0] == @"n");
            Assert.IsTrue(value.Length == 1 && value[0] == @"v");
            StringUtils.NVDS_ToNamesAndValues(@"", @"|", @"=", out name, out value);
            Assert.IsTrue(name.Length == 1 && name[0] == @"");
            Assert.IsTrue(value.Length == 1 && value[0] == @"");
            StringUtils.NVDS_ToNamesAndValues(@"name", @"|", @"=", out name, out value);
            Assert.IsTrue(name.Length == 1 && name[0] == @"name");
            Assert.IsTrue(value.Length == 1 && value[0] == @"");
            StringUtils.NVDS_ToNamesAndValues(@"name=value", @"|", @"=", out name, out value);
            Assert.IsTrue(name.Length == 1 && name[0] == @"name");
            Assert.IsTrue(value.Length == 1 && value[0] == @"value");
            // The delimiter " = " includes spaces, so it is not found in "name=value", and the
            // whole string becomes the name.
            StringUtils.NVDS_ToNamesAndValues(@"name=value", @"", @" = ", out name, out value);
            Assert.IsTrue(name.Length == 1 && name[0] == @"name=value");
            Assert.IsTrue(value.Length == 1 && value[0] == @"");
            // Here " = " matches, and its spaces are consumed, so neither part keeps them.
            StringUtils.NVDS_ToNamesAndValues(@"name = value", @"|", @" = ", out name, out value);
            Assert.IsTrue(name.Length == 1 && name[0] == @"name");
            Assert.IsTrue(value.Length == 1 && value[0] == @"value");
            // A trailing pair delimiter adds one more empty pair: "|" gives two empty pairs, and
            // "name|" gives "name" plus an empty pair.
            StringUtils.NVDS_ToNamesAndValues(@"|", @"|", @"=", out name, out value);
            Assert.IsTrue(name.Length == 2 && name[0] == @"" && name[1] == @"");
            Assert.IsTrue(value.Length == 2 && value[0] == @"" && value[1] == @"");
            StringUtils.NVDS_ToNamesAndValues(@"name|", @"|", @"=", out name, out value);
            Assert.IsTrue(name.Length == 2 && name[0] == @"name" && name[1] == @"");
            Assert.IsTrue(value.Length == 2 && value[0] == @"" && value[1] == @"");
            StringUtils.NVDS_ToNamesAndValues(@"name=value|", @"|", @"=", out name, out value);
            Assert.IsTrue(name.Length == 2 && name[0] == @"name" && name[1] == @"");
            Assert.IsTrue(value.Length == 2 && value[0] == @"value" && value[1] == @"");
            StringUtils.NVDS_ToNamesAndValues(@"name1=value1|name2=value2", @"|", @"=", out name, out value);
            Assert.IsTrue(name.Length == 2 && name[0] == @"name1" && name[1] == @"name2");
            Assert.IsTrue(value.Length == 2 && value[0] == @"value1" && value[1] == @"value2");
            // Each pair is split on its own: "name=value" lacks " = " and stays a whole name with
            // an empty value, while "name = value" splits.
            StringUtils.NVDS_ToNamesAndValues(@"name=value|name = value", @"|", @" = ", out name, out value);
            Assert.IsTrue(name.Length == 2 && name[0] == @"name=value" && name[1] == @"name");
            Assert.IsTrue(value.Length == 2 && value[0] == @"" && value[1] == @"value");
            StringUtils.NVDS_ToNamesAndValues(@"name = value|name2 = value2", @"|", @" = ", out name, out value);
            Assert.IsTrue(name.Length == 2 && name[0] == @"name" && name[1] == @"name2");
            Assert.IsTrue(value.Length == 2 && value[0] == @"value" && value[1] == @"value2");
        }

        /// <summary>
        /// DS_ToArray splits text on every non-overlapping occurrence of a delimiter, scanning left
        /// to right. A null argument throws ExceptionFramework.
        /// </summary>
        [Test]
        public void DS_ToArray_Test()
        {

            string[] strs;
            bool b = false;
            try
            {
                strs = StringUtils.DS_ToArray(null, @"");
            }
            catch(Exception e)
            {
                b = e is ExceptionFramework;
            }
            Assert.IsTrue(b);
            b = false;
            try
            {
                strs = StringUtils.DS_ToArray(@"", null);
            }
            catch (Exception e)
            {
                b = e is ExceptionFramework;
            }
            Assert.IsTrue(b);
            b = false;
            try
            {
                strs = StringUtils.DS_ToArray(null, null);
            }
            catch (Exception e)
            {
                b = e is ExceptionFramework;
            }
            Assert.IsTrue(b);
            b = false;

            // An empty delimiter never splits, so the result is always one element holding the
            // whole text.
            strs = StringUtils.DS_ToArray(@"", @"");
            Assert.IsTrue(strs.Length == 1 && strs[0] == @"");
            strs = StringUtils.DS_ToArray(@"", @"1");
            Assert.IsTrue(strs.Length == 1 && strs[0] == @"");
            strs = StringUtils.DS_ToArray(@"123", @"");
            Assert.IsTrue(strs.Length == 1 && strs[0] == @"123");
            strs = StringUtils.DS_ToArray(@"1", @"");
            Assert.IsTrue(strs.Length == 1 && strs[0] == @"1");
            // Text equal to the delimiter gives two empty elements, one on each side of the match.
            strs = StringUtils.DS_ToArray(@"1", @"1");
            Assert.IsTrue(strs.Length == 2 && strs[0] == @"" && strs[1] == @"");
            strs = StringUtils.DS_ToArray(@"1", @"-");
            Assert.IsTrue(strs.Length == 1 && strs[0] == @"1");
            strs = StringUtils.DS_ToArray(@"1-", @"-");
            Assert.IsTrue(strs.Length == 2 && strs[0] == @"1" && strs[1] == @"");
            strs = StringUtils.DS_ToArray(@"1-1", @"-");
            Assert.IsTrue(strs.Length == 2 && strs[0] == @"1" && strs[1] == @"1");
            // A leading or trailing delimiter adds an empty element: "-1-1-" gives "", "1", "1"
            // and "".
            strs = StringUtils.DS_ToArray(@"-1-1", @"-");
            Assert.IsTrue(strs.Length == 3 && strs[0] == @"" && strs[1] == @"1" && strs[2] == @"1");
            strs = StringUtils.DS_ToArray(@"-1-1-", @"-");
            Assert.IsTrue(strs.Length == 4 && strs[0] == @"" && strs[1] == @"1" && strs[2] == @"1" && strs[3] == "");
            strs = StringUtils.DS_ToArray(@"", @"123");
            Assert.IsTrue(strs.Length == 1 && strs[0] == @"");
            // A delimiter that does not occur leaves one element with the whole text.
            strs = StringUtils.DS_ToArray(@"1-1", @"--");
            Assert.IsTrue(strs.Length == 1 && strs[0] == @"1-1");
            // "-1" occurs at index 1 of "1-1", which leaves "1" before it and "" after it.
            strs = StringUtils.DS_ToArray(@"1-1", @"-1");
            Assert.IsTrue(strs.Length == 2 && strs[0] == @"1" && strs[1] == @"");
            strs = StringUtils.DS_ToArray(@"1-1", @"1-1");
            Assert.IsTrue(strs.Length == 2 && strs[0] == @"" && strs[1] == @"");
            strs = StringUtils.DS_ToArray(@"", @"1-1");
            Assert.IsTrue(strs.Length == 1 && strs[0] == @"");
            // Worked case: in "1-21-1" the delimiter "1-1" first matches at index 3, so the parts
            // are "1-2" and "".
            strs = StringUtils.DS_ToArray(@"1-21-1", @"1-1");
            Assert.IsTrue(strs.Length == 2 && strs[0] == @"1-2" && strs[1] == @"");
            strs = StringUtils.DS_ToArray(@"1-2||1-1||hello||test", @"||");
            Assert.IsTrue(strs.Length == 4 && strs[0] == @"1-2" && strs[1] == @"1-1" && strs[2] == @"hello" && strs[3] == @"test");
            strs = StringUtils.DS_ToArray(@"1-2|1-1|hello|test", @"|");
            Assert.IsTrue(strs.Length == 4 && strs[0] == @"1-2" && strs[1] == @"1-1" && strs[2] == @"hello" && strs[3] == @"test");
            // Matching is left to right: in "1-2|||1-1" the first "||" takes characters 3 and 4,
            // and the third '|' starts the next element, "|1-1".
            strs = StringUtils.DS_ToArray(@"1-2|||1-1||hello||test", @"||");
            Assert.IsTrue(strs.Length == 4 && strs[0] == @"1-2" && strs[1] == @"|1-1" && strs[2] == @"hello" && strs[3] == @"test");
            // The trailing "|||" behaves the same way: "||" splits after "test", and the leftover
            // "|" becomes the fifth element.
            strs = StringUtils.DS_ToArray(@"1-2|||1-1||hello||test|||", @"||");
            Assert.IsTrue(strs.Length == 5 && strs[0] == @"1-2" && strs[1] == @"|1-1" && strs[2] == @"hello" && strs[3] == @"test" && strs[4] == @"|");
        }

        /// <summary>
        /// DS_StringSectionGet returns the zero-based section of the text between delimiters. An
        /// index past the last section throws IndexOutOfRangeException rather than
        /// ExceptionFramework.
        /// </summary>
        [Test]
        public void DS_StringSectionGet_Test()
        {
            bool b = false;
            try
            {
                // With an empty delimiter, "" has only section 0, so index 1 is out of range.
                StringUtils.DS_StringSectionGet("", "", 1);
            }
            catch (System.Exception ex)
            {
                b = ex is System.IndexOutOfRangeException;
            }
            Assert.IsTrue(b);
            String s = StringUtils.DS_StringSectionGet("", "", 0);
            Assert.AreEqual(@"", s);
            s = StringUtils.DS_StringSectionGet("1", "", 0);
            Assert.AreEqual(@"1", s);
            s = StringUtils.DS_StringSectionGet("123", "", 0);
            Assert.AreEqual(@"123", s);
            s = StringUtils.DS_StringSectionGet("", "1", 0);
            Assert.AreEqual(@"", s);
            s = StringUtils.DS_StringSectionGet("", "123", 0);
            Assert.AreEqual(@"", s);
            s = StringUtils.DS_StringSectionGet("1|2|3|", "|", 0);
            Assert.AreEqual(@"1", s);
            s = StringUtils.DS_StringSectionGet("1|2|3|", "|", 1);
            Assert.AreEqual(@"2", s);
            s = StringUtils.DS_StringSectionGet("1|2|3|", "|", 2);
            Assert.AreEqual(@"3", s);
            // A trailing delimiter makes an empty last section, so "1|2|3|" has index 3 equal to
            // "".
            s = StringUtils.DS_StringSectionGet("1|2|3|", "|", 3);
            Assert.AreEqual(@"", s);
            s = StringUtils.DS_StringSectionGet("1||2||3||4", "||", 0);
            Assert.AreEqual(@"1", s);
            s = StringUtils.DS_StringSectionGet("1||2||3||4", "||", 2);
            Assert.AreEqual(@"3", s);
            s = StringUtils.DS_StringSectionGet("1||2||3||4", "||", 3);
            Assert.AreEqual(@"4", s);

            // With a single "|" delimiter, "11||22||33||44" splits into "11", "", "22", "", "33",
            // "", "44", so index 1 and index 3 are "" and index 4 is "33".
            s = StringUtils.DS_StringSectionGet("11||22||33||44", "|", 0);
            Assert.AreEqual(@"11", s);
            s = StringUtils.DS_StringSectionGet("11||22||33||44", "|", 1);
            Assert.AreEqual(@"", s);
            s = StringUtils.DS_StringSectionGet("11||22||33||44", "|", 3);
            Assert.AreEqual(@"", s);
            s = StringUtils.DS_StringSectionGet("11||22||33||44", "|", 4);
            Assert.AreEqual(@"33", s);

            // With "||" as the delimiter, the same text splits cleanly into four sections.
            s = StringUtils.DS_StringSectionGet("11||22||33||44", "||", 0);
            Assert.AreEqual(@"11", s);
            s = StringUtils.DS_StringSectionGet("11||22||33||44", "||", 1);
            Assert.AreEqual(@"22", s);
            s = StringUtils.DS_StringSectionGet("11||22||33||44", "||", 3);
            Assert.AreEqual(@"44", s);
        }

        /// <summary>
        /// DS_StringSectionTake removes one section from the text and returns what remains. The
        /// removed section is written to the ref argument, and the remaining sections keep single
        /// delimiters between them.
        /// </summary>
        [Test]
        public void DS_StringSectionTake_Test()
        {
            {
                bool b = false;
                try
                {
                    // The out-of-range index is checked through DS_StringSectionGet, with the same
                    // expectation as in the previous test.
                    StringUtils.DS_StringSectionGet("", "", 1);
                }
                catch (System.Exception ex)
                {
                    b = ex is System.IndexOutOfRangeException;
                }
                Assert.IsTrue(b);
                String tmpStr = null;
                String s = StringUtils.DS_StringSectionTake("", "", 0, ref tmpStr);
                Assert.AreEqual(@"", s);
                Assert.AreEqual(@"", tmpStr);
                s = StringUtils.DS_StringSectionTake("", "s", 0, ref tmpStr);
                Assert.AreEqual(@"", s);
                Assert.AreEqual(@"", tmpStr);
                s = StringUtils.DS_StringSectionTake("", "sdf", 0, ref tmpStr);
                Assert.AreEqual(@"", s);
                Assert.AreEqual(@"", tmpStr);
                // With an empty delimiter, the whole text is section 0: it is taken, and the
                // remainder is "".
                s = StringUtils.DS_StringSectionTake("s", "", 0, ref tmpStr);
                Assert.AreEqual(@"", s);
                Assert.AreEqual(@"s", tmpStr);
                s = StringUtils.DS_StringSectionTake("sdf", "", 0, ref tmpStr);
                Assert.AreEqual(@"", s);
                Assert.AreEqual(@"sdf", tmpStr);
                s = StringUtils.DS_StringSectionTake("s", "|", 0, ref tmpStr);
                Assert.AreEqual(@"", s);
                Assert.AreEqual(@"s", tmpStr);
                s = StringUtils.DS_StringSectionTake("asdfs", "|", 0, ref tmpStr);
                Assert.AreEqual(@"", s);
                Assert.AreEqual(@"asdfs", tmpStr);
                // Taking the first section also removes the delimiter after it: "as|df|s" leaves
                // "df|s".
                s = StringUtils.DS_StringSectionTake("as|df|s", "|", 0, ref tmpStr);
                Assert.AreEqual(@"df|s", s);
                Assert.AreEqual(@"as", tmpStr);

                s = StringUtils.DS_StringSectionTake("String1|String2|String3", "|", 0, ref tmpStr);
                Assert.AreEqual(@"String2|String3", s);
                Assert.AreEqual(@"String1", tmpStr);
                // Taking a middle section removes one delimiter, so the neighbours are rejoined as
                // "String1|String3".
                s = StringUtils.DS_StringSectionTake("String1|String2|String3", "|", 1, ref tmpStr);
                Assert.AreEqual(@"String1|String3", s);
                Assert.AreEqual(@"String2", tmpStr);
                // Taking the last section removes the delimiter before it.
                s = StringUtils.DS_StringSectionTake("String1|String2|String3", "|", 2, ref tmpStr);
                Assert.AreEqual(@"String1|String2", s);
                Assert.AreEqual(@"String3", tmpStr);

                // A multi-character delimiter such as "_|_" is removed as a whole in the same way.
                s = StringUtils.DS_StringSectionTake("String1_|_String2_|_String3", "_|_", 0, ref tmpStr);
                Assert.AreEqual(@"String2_|_String3", s);
                Assert.AreEqual(@"String1", tmpStr);
                s = StringUtils.DS_StringSectionTake("String1_|_String2_|_String3", "_|_", 1, ref tmpStr);
                Assert.AreEqual(@"String1_|_String3", s);
                Assert.AreEqual(@"String2", tmpStr);
                s = StringUtils.DS_StringSectionTake("String1_|_String2_|_String3", "_|_", 2, ref tmpStr);
                Assert.AreEqual(@"String1_|_String2", s);
                Assert.AreEqual(@"String3", tmpStr);

                // Index 5 lies beyond the three sections; Take does not throw here, and the taken
                // section comes back as "".
                s = StringUtils.DS_StringSectionTake("String1|String2|String3", "|", 5, ref tmpStr);
                Assert.AreEqual(@"", tmpStr);
            }
        }

        /// <summary>
        /// SA_ToDS joins array elements with the delimiter. An empty array gives "", and no
        /// delimiter is added at either end.
        /// </summary>
        [Test]
        public void SA_ToDS_Test()
        {
            Assert.AreEqual(@"", StringUtils.SA_ToDS(new string[0], "|"));
            Assert.AreEqual(@"a|b", StringUtils.SA_ToDS(new[] { "a", "b" }, "|"));
        }

        /// <summary>
        /// Integers are joined with bare commas, with no spaces, and an empty array gives "".
        /// </summary>
        [Test]
        public void IntArrayToCommaSeparatedString_Test()
        {
            Assert.AreEqual(@"", StringUtils.IntArrayToCommaSeparatedString(new int[0]));
            Assert.AreEqual(@"1,2,3", StringUtils.IntArrayToCommaSeparatedString(new[] { 1, 2, 3 }));
        }

        /// <summary>
        /// JSStringEncode escapes backslash as \\, apostrophe as \', CR as \r, LF as \n and the
        /// double quote as \x22. It turns '&lt;' into \x3C only when a '/' follows. The cases below
        /// also check that JSStringDecode restores the original text.
        /// </summary>
        [Test]
        public void JSStringEncode_Test()
        {
            Assert.AreEqual(@"", StringUtils.JSStringEncode(""));
            // The verbatim input holds backslash plus 'n', not a newline, so only the two
            // backslashes are doubled.
            Assert.AreEqual(@"D:\\Temp\\nrev", StringUtils.JSStringEncode(@"D:\Temp\nrev"));
            Assert.AreEqual(@"\\Hello\'\r\nWorld\x3C/", StringUtils.JSStringEncode("\\Hello'\r\nWorld</"));
            // Tab, '>' and other punctuation pass through unchanged; only the quote and the "</"
            // pair are escaped.
            Assert.AreEqual("alskj24h\t]AKSCN73\\x22(#*|~!@#)(#%?>>??<\\x3C/>d aqswf", StringUtils.JSStringEncode("alskj24h\t]AKSCN73\"(#*|~!@#)(#%?>>??<</>d aqswf"));
            // Round trips through encode then decode must return the original text, including CR,
            // LF, quotes and backslashes.
            Assert.AreEqual(@"test", StringUtils.JSStringDecode(StringUtils.JSStringEncode("test")));
            Assert.AreEqual("\r", StringUtils.JSStringDecode(StringUtils.JSStringEncode("\r")));
            Assert.AreEqual("\r\n", StringUtils.JSStringDecode(StringUtils.JSStringEncode("\r\n")));
            Assert.AreEqual(">\t\r\n\n\\'e>/\"st", StringUtils.JSStringDecode(StringUtils.JSStringEncode(">\t\r\n\n\\'e>/\"st")));
            Assert.AreEqual("", StringUtils.JSStringDecode(StringUtils.JSStringEncode(@"")));
            Assert.AreEqual(@"a\\b\'c\rd\ne\x3C/f\x22", StringUtils.JSStringEncode("a\\b'c\rd\ne</f\""));
            // Worked case: in "<<<</<//>" only a '<' directly followed by '/' is escaped, which
            // gives "<<<\x3C/\x3C//>".
            Assert.AreEqual(@"<<<\x3C/\x3C//>", StringUtils.JSStringEncode(@"<<<</<//>"));
            // Here the fourth '<' is followed by '\', so it stays as it is. The backslash is
            // doubled, and only the later "</" becomes "\x3C/".
            Assert.AreEqual(@"<<<<\\/\x3C//>", StringUtils.JSStringEncode(@"<<<<\/<//>"));
            Assert.AreEqual(@"\x22\x22\x22", StringUtils.JSStringEncode(@""""""""));
            Assert.AreEqual(@"\r\r\r\r", StringUtils.JSStringEncode("\r\r\r\r"));
            Assert.AreEqual("a\\b'c\rd\ne</f\"", StringUtils.JSStringDecode(StringUtils.JSStringEncode("a\\b'c\rd\ne</f\"")));
            Assert.AreEqual(@"<<<</<//>", StringUtils.JSStringDecode(StringUtils.JSStringEncode(@"<<<</<//>")));
            Assert.AreEqual(@"<<<<\/<//>", StringUtils.JSStringDecode(StringUtils.JSStringEncode(@"<<<<\/<//>")));
            Assert.AreEqual("\"\"\"", StringUtils.JSStringDecode(StringUtils.JSStringEncode(@"""""""")));
            Assert.AreEqual("\r\r\r\r", StringUtils.JSStringDecode(StringUtils.JSStringEncode("\r\r\r\r")));
        }

        /// <summary>
        /// JSStringDecode reverses the escapes that JSStringEncode produces.
        /// </summary>
        [Test]
        public void JSStringDecode_Test()
        {
            Assert.AreEqual(@"", StringUtils.JSStringDecode(@""));
            // The escapes are consumed left to right, so "\\n" decodes to a backslash followed by
            // 'n', not to a newline.
            Assert.AreEqual(@"D:\Temp\nrev", StringUtils.JSStringDecode(@"D:\\Temp\\nrev"));
            Assert.AreEqual("\\Hello'\r\nWorld</", StringUtils.JSStringDecode("\\\\Hello\\'\\r\\nWorld\\x3C/"));
            // Text with no escape sequences, even if it holds raw quotes, tabs and "</", decodes
            // to itself.
            Assert.AreEqual("alskj24h\t]AKSCN73\"(#*|~!@#)(#%?>>??<</>d aqswf", StringUtils.JSStringDecode("alskj24h\t]AKSCN73\"(#*|~!@#)(#%?>>??<</>d aqswf"));
        }
    }
}
