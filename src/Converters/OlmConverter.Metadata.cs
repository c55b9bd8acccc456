/*
 * Reads a JSON metadata file and builds a MetaParentNode holding two lists: every entry that
 * flatten produces, kept as-is, and a curated metadata list. Json.NET loads the object, flatten
 * fills a string dictionary from it, and each dictionary entry is then checked by key. The mbox,
 * inErrorQueue, qid, file_uuid and topic entries are copied straight into the curated list. The
 * payload value is cut at every colon, and pattern tests on each piece decide which labelled nodes
 * to emit, taking the value from a following piece or from a rewritten copy of the whole payload.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
namespace SyreNor.Converters
{
    internal partial class OlmConverter
    {
        /// <summary>
        /// Works in one pass. Each dictionary entry becomes a node in Node, and recognised keys add
        /// further nodes to Metadata. A missing file makes the StreamReader throw, and text that is
        /// not a JSON object makes JObject.Load throw. Either exception propagates, so a normal
        /// return always gives a non-null result.
        /// </summary>
        public SyreNor.MetaParentNode ParseMetadataFile(string inputFile)
        {
            // Assigned inside the using block. The return after it only runs when reading and
            // parsing succeeded, so callers never get null back.
            SyreNor.MetaParentNode Data = null;

            // The using block disposes the reader once both lists are built. Everything is read
            // from the dictionary after loading, so nothing depends on the stream staying open
            // longer.
            using (StreamReader r = new StreamReader(inputFile))
            {
                // Loads the whole document into memory. The top-level token must be an object, not
                // an array or a scalar.
                var jsonObject = JObject.Load(new JsonTextReader(r));

                Dictionary<string, string> values = new Dictionary<string, string>();
                // The key tests below compare exact strings such as "payload" and "mbox". Only
                // keys that flatten emits with exactly that spelling take those branches. Every
                // other key appears only in the Node list.
                flatten(jsonObject, values, "");

                Data = new SyreNor.MetaParentNode();
                // LstNode mirrors every dictionary entry one to one and ends up as Data.Node. lst
                // collects only the extracted or recognised fields and ends up as Data.Metadata.
                List<SyreNor.MetaRootNode> LstNode = new List<SyreNor.MetaRootNode>();
                List<SyreNor.MetaRootNode> lst = new List<SyreNor.MetaRootNode>();
                foreach (var k in values.Keys)
                {
                    // One raw node per entry, added before any key test. Even entries that also
                    // produce curated nodes keep their untouched value here.
                    SyreNor.MetaRootNode n = new SyreNor.MetaRootNode();
                    n.key = k;
                    n.value = values[k];

                    LstNode.Add(n);

                    // The payload branch treats the value as flat text, not as JSON. It splits on
                    // every ':' character, so a colon inside a value, such as a time like 10:30,
                    // also starts a new piece. The payload is never parsed as structured data.
                    if (k == "payload")
                    {
                        var b = values[k];
                        // The text before the first colon lands in tmp1[0]. The value after a key
                        // is normally in the next slot, which is why most branches read index i +
                        // 1.
                        string[] tmp1 = b.Split(':');

                        // i tracks the position of val1 inside tmp1. The branches need it to
                        // overwrite the current slot and to look ahead to the following ones.
                        int i = 0;
                        foreach (string val1 in tmp1)
                        {
                            SyreNor.MetaRootNode n1 = new SyreNor.MetaRootNode();
                            String val12 = val1;
                            // val12 is the piece with every run of characters outside the 0–127
                            // range removed, but with its last character kept. Only the
                            // exact-equality tests for from, to, originalFileName, reference and
                            // sender use it.
                            val12 = Regex.Replace(val12, "[^\x00-\x7F]+", "");
                            // Empty pieces come from two colons in a row or from a colon at either
                            // end. They emit nothing and skip every test, but i is still advanced
                            // below.
                            if (!string.IsNullOrEmpty(val1))
                            {
                                // Drops the last character of the current piece. For the piece
                                // `1,"fs"` this leaves `1,"fs`, which is why the suffix tests
                                // below look for a leading quote with no closing one. All the
                                // Contains and EndsWith tests read this shortened text, not val1.
                                tmp1[i] = val1.Substring(0, val1.Length -1);

                                // The Length > 4 guard makes Substring(0, 5) valid. The value is
                                // the rest of the untrimmed piece: "user-42" gives "42", and plain
                                // "user-" gives an empty value.
                                if (val1.Length > 4 && (val1.Substring(0,5)) == "user-")
                                {
                                    n1.key = "user_from";
                                    n1.value = val1.Substring(5, val1.Length -5);
                                    lst.Add(n1);
                                    n1 = new SyreNor.MetaRootNode();

                                }                                    

                                // Exact equality means the piece must be the bare word from, with
                                // nothing around it except non-ASCII characters. A quoted `"from"`
                                // does not match here; after trimming it is caught by the
                                // Contains("from") test further down.
                                if (val12 == "from")
                                {
                                    // from_email is taken two pieces ahead, skipping the piece
                                    // right after the key. When fewer than two pieces follow, the
                                    // guard emits nothing.
                                    var index = i + 2;
                                    if (index < Enumerable.Count(tmp1))
                                    {
                                        String email = tmp1[index].ToString();
                                        // Removes the last character of the looked-ahead piece.
                                        // Math.Max keeps the length at zero for an empty piece, so
                                        // an empty string is stored instead of Substring throwing.
                                        email = email.Substring(0, Math.Max(email.Length -1, 0));
                                        n1.key = "from_email";
                                        n1.value = email;
                                        lst.Add(n1);
                                        n1 = new SyreNor.MetaRootNode();
                                    }

                                }
                                // Same two-ahead rule as from_email, under the key to_email. It
                                // fires only when the piece is exactly the word to.
                                if (val12 == "to")
                                {
                                    var index = i + 2;
                                    if (index < Enumerable.Count(tmp1))
                                    {
                                        String email = tmp1[index].ToString();
                                        email = email.Substring(0, Math.Max(email.Length -1, 0));
                                        n1.key = "to_email";
                                        n1.value = email;
                                        lst.Add(n1);
                                        n1 = new SyreNor.MetaRootNode();
                                    }

                                }
                                // This is a substring test on the trimmed piece, so a piece
                                // holding subject_date also matches. That piece then gets a
                                // subject node here and a subject_date node further down.
                                if (tmp1[i].Contains("subject"))
                                {
                                    var index = i + 1;
                                    if (index < Enumerable.Count(tmp1))
                                    {
                                        String str = tmp1[index].ToString();
                                        n1.key = "subject";
                                        // The subject value comes from a rewritten copy of the
                                        // whole payload, not from this piece. Every piece
                                        // containing subject therefore adds a node with the same
                                        // value.
                                        String str1 = b;
                                        // Collapses doubled quotes first, so the brace rewrites
                                        // that follow see a single quote next to each brace.
                                        str1 = str1.Replace("\"\"", "\"");
                                        str1 = str1.Replace("\"{", "{");
                                        str1 = str1.Replace("}\"", "}");
                                        // Removes the quote between the brace and date, so a
                                        // `{"date"` key is no longer quoted on its left side
                                        // before extraction.
                                        str1 = str1.Replace("{\"date\"", "{date\"");
                                        // Doubles the comma between adjacent objects. The
                                        // resulting ",," marks the boundary between one object and
                                        // the next and is passed as the end marker below, apart
                                        // from the single commas between fields.
                                        str1 = str1.Replace("},{", "},,{");
                                        // Passes the quoted content key as the start marker and
                                        // the ",," boundary as the end marker. The code uses the
                                        // result only when it is not empty.
                                        str1 = ParseFileContentBetween(str1, "\"content\"", ",,");
                                        // On success, any leftover doubled quotes and ",," markers
                                        // are removed from the extracted text. On an empty result
                                        // the raw next piece is stored instead.
                                        if (!string.IsNullOrEmpty(str1))
                                        {
                                            str1 = str1.Replace("\"\"", "\"");
                                            str1 = str1.Replace(",,", "");
                                        }
                                        else
                                            str1 = tmp1[index];

                                        n1.value = str1;
                                        lst.Add(n1);
                                        n1 = new SyreNor.MetaRootNode();
                                    }

                                }
                                // This substring test matches any piece containing mbox. The value
                                // is built from the whole payload in the same way as subject, but
                                // around the emailId key.
                                if (tmp1[i].Contains("mbox"))
                                {
                                    var index = i + 1;
                                    if (index < Enumerable.Count(tmp1))
                                    {
                                        String str = tmp1[index].ToString();
                                        n1.key = "mbox";
                                        String str1 = b;
                                        str1 = str1.Replace("\"\"", "\"");
                                        str1 = str1.Replace("\"{", "{");
                                        str1 = str1.Replace("}\"", "}");
                                        // Removes the quote before emailId, so the start marker
                                        // emailId" below matches its first occurrence after an
                                        // opening brace.
                                        str1 = str1.Replace("{\"emailId\"", "{emailId\"");
                                        str1 = str1.Replace("},{", "},,{");
                                        // Same pattern as the subject branch: extract from the
                                        // emailId marker up to the first ",," boundary, or fall
                                        // back to the next piece when nothing comes back.
                                        str1 = ParseFileContentBetween(str1, "emailId\"", ",,");
                                        if (!string.IsNullOrEmpty(str1))
                                        {
                                            str1 = str1.Replace("\"\"", "\"");
                                            str1 = str1.Replace(",,", "");
                                        }
                                        else
                                            str1 = tmp1[index];

                                        n1.value = str1;
                                        lst.Add(n1);
                                        n1 = new SyreNor.MetaRootNode();
                                    }
                                }

                                // Exact match on the ASCII-stripped piece, with the value taken
                                // from the very next piece minus its last character. Math.Max
                                // guards the empty case.
                                if (val12 == "originalFileName")
                                {
                                    var index = i + 1;
                                    if (index < Enumerable.Count(tmp1))
                                    {
                                        String email = tmp1[index].ToString();
                                        email = email.Substring(0, Math.Max(email.Length -1, 0));
                                        n1.key = "originalFileName";
                                        n1.value = email;
                                        lst.Add(n1);
                                        n1 = new SyreNor.MetaRootNode();
                                    }

                                }
                                // Exact match on the word reference, with the value taken from the
                                // next piece minus its last character.
                                if (val12 == "reference")
                                {
                                    var index = i + 1;
                                    if (index < Enumerable.Count(tmp1))
                                    {
                                        String email = tmp1[index].ToString();
                                        email = email.Substring(0, Math.Max(email.Length -1, 0));
                                        n1.key = "reference";
                                        n1.value = email;
                                        lst.Add(n1);
                                        n1 = new SyreNor.MetaRootNode();
                                    }

                                }
                                // Fires only for the bare word sender. Its trimmed form "sende"
                                // does not satisfy the Contains test that follows, so one bare
                                // piece yields one sender node.
                                if (val12 == "sender")
                                {
                                    var index = i + 1;
                                    if (index < Enumerable.Count(tmp1))
                                    {
                                        String email = tmp1[index].ToString();
                                        email = email.Substring(0, Math.Max(email.Length -1, 0));
                                        n1.key = "sender";
                                        n1.value = email;
                                        lst.Add(n1);
                                        n1 = new SyreNor.MetaRootNode();
                                    }

                                }
                                // Substring test on the trimmed piece. It catches a quoted
                                // `"sender"` (trimmed to `"sender`) and also longer words such as
                                // senderName, each adding its own sender node.
                                if (tmp1[i] .Contains("sender") )
                                {
                                    var index = i + 1;
                                    if (index < Enumerable.Count(tmp1))
                                    {
                                        String email = tmp1[index].ToString();
                                        email = email.Substring(0, Math.Max(email.Length -1, 0));
                                        n1.key = "sender";
                                        n1.value = email;
                                        lst.Add(n1);
                                        n1 = new SyreNor.MetaRootNode();
                                    }

                                }
                                // Copies the next piece unchanged as the attributes value, with no
                                // trimming or character stripping.
                                if (tmp1[i] .Contains("attributes"))
                                {
                                    var index = i + 1;
                                    if (index < Enumerable.Count(tmp1))
                                    {
                                        String email = tmp1[index].ToString();
                                        tmp1[index] = email;
                                        n1.key = "attributes";
                                        n1.value = tmp1[index];
                                        lst.Add(n1);
                                        n1 = new SyreNor.MetaRootNode();
                                    }

                                }
                                // Matches any piece containing subject_date. Such a piece has
                                // already produced a subject node above.
                                if (tmp1[i] .Contains("subject_date") )
                                {
                                    var index = i + 1;
                                    if (index < Enumerable.Count(tmp1))
                                    {
                                        String email = tmp1[index].ToString();
                                        // Writes the ASCII-stripped text back into tmp1. Any later
                                        // test in this pass that reads the same slot sees the
                                        // stripped value.
                                        tmp1[index] = Regex.Replace(email, "[^\x00-\x7F]+", "");
                                        n1.key = "subject_date";
                                        n1.value = tmp1[index];
                                        lst.Add(n1);
                                        n1 = new SyreNor.MetaRootNode();
                                    }

                                }
                                // Substring test; the following piece, with non-ASCII removed,
                                // becomes the fragment value and is also written back into tmp1.
                                if (tmp1[i] .Contains("fragment"))
                                {
                                    var index = i + 1;
                                    if (index < Enumerable.Count(tmp1))
                                    {
                                        String email = tmp1[index].ToString();
                                        tmp1[index] = Regex.Replace(email, "[^\x00-\x7F]+", "");
                                        n1.key = "fragment";
                                        n1.value = tmp1[index];
                                        lst.Add(n1);
                                        n1 = new SyreNor.MetaRootNode();
                                    }

                                }
                                // The leading quote in the suffix anchors the short key. A piece
                                // ending `"fs"`, trimmed to `"fs`, matches, while one ending
                                // `"ffs"` does not. The same idea applies to id, sd, t, ud, n, ct,
                                // d, e and ff below.
                                if (tmp1[i] .EndsWith("\"fs"))
                                {
                                    var index = i + 1;
                                    if (index < Enumerable.Count(tmp1))
                                    {
                                        String email = tmp1[index].ToString();
                                        tmp1[index] = Regex.Replace(email, "[^\x00-\x7F]+", "");
                                        n1.key = "fs";
                                        n1.value = tmp1[index];
                                        lst.Add(n1);
                                        n1 = new SyreNor.MetaRootNode();
                                    }

                                }
                                // `"uid"` trims to `"uid`, which does not end with `"id`, so only
                                // a key that is exactly id qualifies. The next piece is stored
                                // without non-ASCII characters.
                                if (tmp1[i] .EndsWith("\"id"))
                                {
                                    var index = i + 1;
                                    if (index < Enumerable.Count(tmp1))
                                    {
                                        String email = tmp1[index].ToString();
                                        tmp1[index] = Regex.Replace(email, "[^\x00-\x7F]+", "");
                                        n1.key = "id";
                                        n1.value = tmp1[index];
                                        lst.Add(n1);
                                        n1 = new SyreNor.MetaRootNode();
                                    }

                                }
                                // Substring match, so any piece containing module anywhere
                                // qualifies. The next piece, stripped of non-ASCII characters, is
                                // stored.
                                if (tmp1[i] .Contains("module"))
                                {
                                    var index = i + 1;
                                    if (index < Enumerable.Count(tmp1))
                                    {
                                        String email = tmp1[index].ToString();
                                        tmp1[index] = Regex.Replace(email, "[^\x00-\x7F]+", "");
                                        n1.key = "module";
                                        n1.value = tmp1[index];
                                        lst.Add(n1);
                                        n1 = new SyreNor.MetaRootNode();
                                    }

                                }
                                // Substring match and case-sensitive: originalFileName, with a
                                // capital N, does not trigger it, but any lowercase occurrence of
                                // name does.
                                if (tmp1[i] .Contains("name"))
                                {
                                    var index = i + 1;
                                    if (index < Enumerable.Count(tmp1))
                                    {
                                        String email = tmp1[index].ToString();
                                        tmp1[index] = Regex.Replace(email, "[^\x00-\x7F]+", "");
                                        n1.key = "name";
                                        n1.value = tmp1[index];
                                        lst.Add(n1);
                                        n1 = new SyreNor.MetaRootNode();
                                    }

                                }
                                // The next piece is stored untouched. As a substring test this
                                // also fires for words like filepath.
                                if (tmp1[i] .Contains("path"))
                                {
                                    var index = i + 1;
                                    if (index < Enumerable.Count(tmp1))
                                    {
                                        String email = tmp1[index].ToString();
                                        n1.key = "path";
                                        n1.value = email;
                                        lst.Add(n1);
                                        n1 = new SyreNor.MetaRootNode();
                                    }

                                }
                                // Substring match on rev. Words such as preview also contain it
                                // and add a rev node taken from the next piece.
                                if (tmp1[i] .Contains("rev"))
                                {
                                    var index = i + 1;
                                    if (index < Enumerable.Count(tmp1))
                                    {
                                        String email = tmp1[index].ToString();
                                        n1.key = "rev";
                                        n1.value = email;
                                        lst.Add(n1);
                                        n1 = new SyreNor.MetaRootNode();
                                    }

                                }
                                // Suffix match anchored by the quote; the next piece is stored
                                // unchanged as sd. The t and ud tests below follow the same rule.
                                if (tmp1[i] .EndsWith("\"sd"))
                                {
                                    var index = i + 1;
                                    if (index < Enumerable.Count(tmp1))
                                    {
                                        String email = tmp1[index].ToString();
                                        n1.key = "sd";
                                        n1.value = email;
                                        lst.Add(n1);
                                        n1 = new SyreNor.MetaRootNode();
                                    }

                                }
                                if (tmp1[i] .EndsWith("\"t"))
                                {
                                    var index = i + 1;
                                    if (index < Enumerable.Count(tmp1))
                                    {
                                        String email = tmp1[index].ToString();
                                        n1.key = "t";
                                        n1.value = email;
                                        lst.Add(n1);
                                        n1 = new SyreNor.MetaRootNode();
                                    }

                                }
                                if (tmp1[i] .EndsWith("\"ud"))
                                {
                                    var index = i + 1;
                                    if (index < Enumerable.Count(tmp1))
                                    {
                                        String email = tmp1[index].ToString();
                                        n1.key = "ud";
                                        n1.value = email;
                                        lst.Add(n1);
                                        n1 = new SyreNor.MetaRootNode();
                                    }

                                }
                                // Case-sensitive substring test: sentFrom, with a capital F, does
                                // not match, but a quoted `"from"` or fromAddress does. Because of
                                // the else that follows, a piece containing from never takes the
                                // ato branch.
                                if (tmp1[i] .Contains("from"))
                                {
                                    var index = i + 1;
                                    if (index < Enumerable.Count(tmp1))
                                    {
                                        String email = tmp1[index].ToString();
                                        n1.key = "from";
                                        // Works on a local copy of the payload. The "to"-to-"ato"
                                        // rename changes only this copy, so the pieces in tmp1
                                        // keep their original text.
                                        String str1 = b;
                                        str1 = str1.Replace("\"\"", "\"");
                                        // Renaming the quoted to key keeps its text out of the
                                        // from extraction, so the extraction runs from from up to
                                        // the next ",," boundary created on the following step.
                                        str1 = str1.Replace("\"to\"", "\"ato\"");
                                        str1 = str1.Replace("},{", "},,{");
                                        // The start marker is the bare word from, so the
                                        // extraction begins at its first occurrence in the
                                        // rewritten payload. An empty result falls back to the
                                        // next piece.
                                        str1 = ParseFileContentBetween(str1, "from", ",,");
                                        if (!string.IsNullOrEmpty(str1))
                                        {
                                            str1 = str1.Replace("\"\"", "\"");
                                            str1 = str1.Replace(",,", "");
                                        }
                                        else
                                            str1 = tmp1[index];

                                        n1.value = str1;
                                        lst.Add(n1);
                                        n1 = new SyreNor.MetaRootNode();
                                    }

                                }
                                else if (tmp1[i] .Contains("ato"))
                                {
                                    // Reached only when the piece does not contain from. It fires
                                    // for any piece containing the letters ato, whether or not the
                                    // payload held a to key.
                                    var index = i + 1;
                                    if (index < Enumerable.Count(tmp1))
                                    {
                                        String email = tmp1[index].ToString();
                                        n1.key = "ato";
                                        String str1 = b;
                                        str1 = str1.Replace("\"\"", "\"");
                                        // Drops the quote after a ",}" sequence. This branch does
                                        // not rewrite "},{" into "},,{", so the ",," end marker
                                        // below exists only where the payload already holds two
                                        // commas.
                                        str1 = str1.Replace(",}\"", ",}");
                                        // Extracts from the first ato in the payload. Unless the
                                        // payload already holds that text, the result is empty and
                                        // the next piece becomes the value.
                                        str1 = ParseFileContentBetween(str1, "ato", ",,");
                                        if (!string.IsNullOrEmpty(str1))
                                        {
                                            str1 = str1.Replace("\"\"", "\"");
                                            str1 = str1.Replace(",,", "");
                                        }
                                        else
                                            str1 = tmp1[index];

                                        n1.value = str1;
                                        lst.Add(n1);
                                        n1 = new SyreNor.MetaRootNode();
                                    }

                                }
                                // Suffix match for the single-letter key n, anchored by the quote
                                // so longer keys ending in n do not match. The next piece is
                                // stored unchanged.
                                if (tmp1[i] .EndsWith("\"n"))
                                {
                                    var index = i + 1;
                                    if (index < Enumerable.Count(tmp1))
                                    {
                                        String email = tmp1[index].ToString();
                                        n1.key = "n";
                                        n1.value = email;
                                        lst.Add(n1);
                                        n1 = new SyreNor.MetaRootNode();
                                    }

                                }
                                // Substring tests for originUuid and messageId each store the next
                                // piece unchanged under that key.
                                if (tmp1[i] .Contains("originUuid"))
                                {
                                    var index = i + 1;
                                    if (index < Enumerable.Count(tmp1))
                                    {
                                        String email = tmp1[index].ToString();
                                        n1.key = "originUuid";
                                        n1.value = email;
                                        lst.Add(n1);
                                        n1 = new SyreNor.MetaRootNode();
                                    }

                                }
                                if (tmp1[i] .Contains("messageId"))
                                {
                                    var index = i + 1;
                                    if (index < Enumerable.Count(tmp1))
                                    {
                                        String email = tmp1[index].ToString();
                                        n1.key = "messageId";
                                        n1.value = email;
                                        lst.Add(n1);
                                        n1 = new SyreNor.MetaRootNode();
                                    }

                                }
                                // Quote-anchored suffix for ct. msgId, below, is a plain substring
                                // test, so a piece containing both messageId and msgId text would
                                // add both nodes.
                                if (tmp1[i] .EndsWith("\"ct"))
                                {
                                    var index = i + 1;
                                    if (index < Enumerable.Count(tmp1))
                                    {
                                        String email = tmp1[index].ToString();
                                        n1.key = "ct";
                                        n1.value = email;
                                        lst.Add(n1);
                                        n1 = new SyreNor.MetaRootNode();
                                    }

                                }
                                if (tmp1[i] .Contains("msgId"))
                                {
                                    var index = i + 1;
                                    if (index < Enumerable.Count(tmp1))
                                    {
                                        String email = tmp1[index].ToString();
                                        n1.key = "msgId";
                                        n1.value = email;
                                        lst.Add(n1);
                                        n1 = new SyreNor.MetaRootNode();
                                    }

                                }
                                // Quote-anchored suffix for the one-letter keys d and e. `"id`
                                // does not end with `"d`, so the id key never produces a d node.
                                if (tmp1[i] .EndsWith("\"d"))
                                {
                                    var index = i + 1;
                                    if (index < Enumerable.Count(tmp1))
                                    {
                                        String email = tmp1[index].ToString();
                                        n1.key = "d";
                                        n1.value = email;
                                        lst.Add(n1);
                                        n1 = new SyreNor.MetaRootNode();
                                    }

                                }
                                if (tmp1[i] .EndsWith("\"e"))
                                {
                                    var index = i + 1;
                                    if (index < Enumerable.Count(tmp1))
                                    {
                                        String email = tmp1[index].ToString();
                                        n1.key = "e";
                                        n1.value = email;
                                        lst.Add(n1);
                                        n1 = new SyreNor.MetaRootNode();
                                    }

                                }
                                // roleBasedMetadata, mailAddresses and sentFrom are substring
                                // tests whose value is the next piece, stored unchanged.
                                if (tmp1[i] .Contains("roleBasedMetadata"))
                                {
                                    var index = i + 1;
                                    if (index < Enumerable.Count(tmp1))
                                    {
                                        String email = tmp1[index].ToString();
                                        n1.key = "roleBasedMetadata";
                                        n1.value = email;
                                        lst.Add(n1);
                                        n1 = new SyreNor.MetaRootNode();
                                    }

                                }
                                if (tmp1[i] .Contains("mailAddresses"))
                                {
                                    var index = i + 1;
                                    if (index < Enumerable.Count(tmp1))
                                    {
                                        String email = tmp1[index].ToString();
                                        n1.key = "mailAddresses";
                                        n1.value = email;
                                        lst.Add(n1);
                                        n1 = new SyreNor.MetaRootNode();
                                    }

                                }
                                if (tmp1[i] .Contains("sentFrom"))
                                {
                                    var index = i + 1;
                                    if (index < Enumerable.Count(tmp1))
                                    {
                                        String email = tmp1[index].ToString();
                                        n1.key = "sentFrom";
                                        n1.value = email;
                                        lst.Add(n1);
                                        n1 = new SyreNor.MetaRootNode();
                                    }

                                }
                                // Quote-anchored suffix for ff. Unlike the earlier stripping
                                // branches, the ASCII-only text goes into the node value alone and
                                // tmp1 keeps the original.
                                if (tmp1[i] .EndsWith("\"ff"))
                                {
                                    var index = i + 1;
                                    if (index < Enumerable.Count(tmp1))
                                    {
                                        String email = tmp1[index].ToString();
                                        n1.key = "ff";
                                        n1.value = email;
                                        n1.value = Regex.Replace(n1.value, "[^\x00-\x7F]+", "");

                                        lst.Add(n1);
                                        n1 = new SyreNor.MetaRootNode();
                                    }

                                }

                            }

                            // Runs for empty pieces too, so i always equals the slot of the
                            // current val1 and the i + 1 and i + 2 look-aheads point at the right
                            // neighbours.
                            i++;

                        }

                    }
                    else if (k == "mbox")
                    {
                        // The remaining top-level keys are copied into Metadata with their
                        // flattened value unchanged. The else-if chain means only one of them can
                        // match a given key.
                        var b = values[k];
                        SyreNor.MetaRootNode nData1 = new SyreNor.MetaRootNode();
                        nData1.key = "mbox";
                        nData1.value = b;
                        lst.Add(nData1);
                    }
                    else if (k == "inErrorQueue")
                    {
                        var b = values[k];
                        SyreNor.MetaRootNode nData1 = new SyreNor.MetaRootNode();
                        nData1.key = "inErrorQueue";
                        nData1.value = b;
                        lst.Add(nData1);
                    }
                    else if (k == "qid")
                    {
                        var b = values[k];
                        SyreNor.MetaRootNode nData1 = new SyreNor.MetaRootNode();
                        nData1.key = "qid";
                        nData1.value = b;
                        lst.Add(nData1);
                    }
                    else if (k == "file_uuid")
                    {
                        var b = values[k];
                        SyreNor.MetaRootNode nData1 = new SyreNor.MetaRootNode();
                        nData1.key = "file_uuid";
                        nData1.value = b;
                        lst.Add(nData1);
                    }
                    else if (k == "topic")
                    {
                        var b = values[k];
                        SyreNor.MetaRootNode nData1 = new SyreNor.MetaRootNode();
                        nData1.key = "topic";
                        nData1.value = b;
                        lst.Add(nData1);
                    }

                }
                // Node holds every flattened entry, and Metadata holds the extracted ones in the
                // order they were added: dictionary order, then piece order within the payload,
                // then the order of the tests above.
                Data.Node = LstNode;
                Data.Metadata = lst;
            }
            // Returns the filled parent node. Both lists may be empty if flatten produced no
            // entries.
            return Data;

        }

    }
}
