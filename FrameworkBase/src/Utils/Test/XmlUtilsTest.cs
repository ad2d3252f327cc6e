/*
 * Tests the XmlUtils helpers for finding children, counting them, reading child text, and getting
 * and setting attributes. The tests run against a fixed table of root elements that the static
 * constructor builds once. Every test reaches fixtures by index into that table, so the order of
 * the additions there is part of every assert.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Xml;
using System.Xml.XPath;
using System.Management;
using System.Security.Permissions;
using FrameworkBase.Utils;
using FrameworkBase.Log;
using NUnit.Framework;

namespace FrameworkBase.Utils.Test
{
	[TestFixture]
	public class XmlUtilsTest
	{
        /// <summary>
        /// Index 0 is a self-closing root and 1 is null. Index 2 is an empty root, 3 and 4 have one
        /// node1 child, 5 has node1 with attribute node1, and 6 has node1 with attribute node2.
        /// Index 7 has three distinct children, 8 has a comment plus four elements, and 9 is a
        /// nested tree.
        /// </summary>
        static readonly ArrayList _nodes = new ArrayList(10);

		static XmlUtilsTest()
		{
            XmlDocument xmlDocument = new XmlDocument();
            
            try
			{
                xmlDocument.LoadXml("<root/>");
                _nodes.Add(xmlDocument.SelectSingleNode("root"));
                _nodes.Add(null);
                xmlDocument.LoadXml("<root></root>");
                _nodes.Add(xmlDocument.SelectSingleNode("root"));
                xmlDocument.LoadXml("<root><node1></node1></root>");
                _nodes.Add(xmlDocument.SelectSingleNode("root"));
                xmlDocument.LoadXml("<root><node1/></root>");
                _nodes.Add(xmlDocument.SelectSingleNode("root"));
                xmlDocument.LoadXml(@"<root><node1 node1=""node1""/></root>");
                _nodes.Add(xmlDocument.SelectSingleNode("root"));
                xmlDocument.LoadXml(@"<root><node1 node2=""node2""/></root>");
                _nodes.Add(xmlDocument.SelectSingleNode("root"));
                xmlDocument.LoadXml(@"<root><node1>aNode1</node1><node2></node2><node3/></root>");
                _nodes.Add(xmlDocument.SelectSingleNode("root"));
                xmlDocument.LoadXml(@"<root><!--comment--><node1><subnode1/><subnode2/><subnode3>aText</subnode3></node1><node2></node2><node3/><node3/></root>");
                _nodes.Add(xmlDocument.SelectSingleNode("root"));
                xmlDocument.LoadXml(@"<root><node1><subnode1/><node1 attr=""node1"" attr1=""nodex""/><node2></node2><subnode1/><subnode2/><subnode3></subnode3></node1><!--comment--><node2></node2><node3/></root>");
                _nodes.Add(xmlDocument.SelectSingleNode("root"));
			}
            catch(Exception e)
			{
				// Any load failure is raised during type initialization, so every test in the
				// fixture fails when the class is first used.
				throw new FrameworkBase.Exceptions.ExceptionFramework("test failed", e);
			}
		}

		[Test]
		public void ChildElementFind_Test()
		{
            Assert.IsTrue(null == XmlUtils.ChildNodeFind((XmlNode)_nodes[0], "nodex"));
            // The null entry must also give null, so ChildNodeFind has to accept a null node.
            Assert.IsTrue(null == XmlUtils.ChildNodeFind((XmlNode)_nodes[1], "nodex"));
            Assert.IsTrue(null == XmlUtils.ChildNodeFind((XmlNode)_nodes[2], "nodex"));
            Assert.IsTrue("node1" == XmlUtils.ChildNodeFind((XmlNode)_nodes[3], "node1").Name);
            Assert.IsTrue("node1" == XmlUtils.ChildNodeFind((XmlNode)_nodes[4], "node1").Name);
            Assert.IsTrue("node1" == XmlUtils.ChildNodeFind((XmlNode)_nodes[5], "node1").Name);
            // Node1 in entry 8 has child elements but no attributes.
            Assert.IsTrue(0 == XmlUtils.ChildNodeFind((XmlNode)_nodes[8], "node1").Attributes.Count);

            XmlNode node = ((XmlNode)_nodes[9]).SelectSingleNode("node1");
            // Inside node1 of entry 9, a nested node1 is found among its children.
            Assert.IsTrue("node1" == XmlUtils.ChildNodeFind(node, "node1").Name);
            Assert.IsTrue("subnode3" == XmlUtils.ChildNodeFind(node, "subnode3").Name);

            // From the root of entry 9, subnode3 is a grandchild; null shows that the search looks
            // only at direct children.
            Assert.IsTrue(null == XmlUtils.ChildNodeFind((XmlNode)_nodes[9], "subnode3"));
		}

        [Test]
        public void ChildNodeFind_Test()
        {
            Assert.IsTrue(null == XmlUtils.ChildNodeFind((XmlNode)_nodes[0], "nodex"));
            Assert.IsTrue(null == XmlUtils.ChildNodeFind((XmlNode)_nodes[1], "nodex"));
            Assert.IsTrue(null == XmlUtils.ChildNodeFind((XmlNode)_nodes[2], "nodex"));
            Assert.IsTrue("node1" == XmlUtils.ChildNodeFind((XmlNode)_nodes[3], "node1").Name);
            Assert.IsTrue("node1" == XmlUtils.ChildNodeFind((XmlNode)_nodes[4], "node1").Name);
            Assert.IsTrue("node1" == XmlUtils.ChildNodeFind((XmlNode)_nodes[5], "node1").Name);
            Assert.IsTrue(0 == XmlUtils.ChildNodeFind((XmlNode)_nodes[8], "node1").Attributes.Count);

            XmlNode node = ((XmlNode)_nodes[9]).SelectSingleNode("node1");
            Assert.IsTrue("node1" == XmlUtils.ChildNodeFind(node, "node1").Name);
            Assert.IsTrue("subnode3" == XmlUtils.ChildNodeFind(node, "subnode3").Name);
        }

		[Test]
		public void ChildNodeTextGet_Test()
		{
			// A missing child and an empty child both give an empty string, not null.
			Assert.IsTrue("" == XmlUtils.ChildNodeTextGet((XmlNode)_nodes[0], "nodex"));
            Assert.IsTrue("" == XmlUtils.ChildNodeTextGet((XmlNode)_nodes[2], "nodex"));
			Assert.IsTrue("" == XmlUtils.ChildNodeTextGet((XmlNode)_nodes[3], "node1"));
            // Node1 in entry 7 holds the text aNode1.
            Assert.IsTrue("aNode1" == XmlUtils.ChildNodeTextGet((XmlNode)_nodes[7], "node1"));
		}

		[Test]
		public void ChildrenNodeCount_Test()
		{
            Assert.IsTrue(0 == XmlUtils.ChildrenNodeCount((XmlNode)_nodes[0]));
            Assert.IsTrue(0 == XmlUtils.ChildrenNodeCount((XmlNode)_nodes[2]));
            Assert.IsTrue(1 == XmlUtils.ChildrenNodeCount((XmlNode)_nodes[3]));
            Assert.IsTrue(1 == XmlUtils.ChildrenNodeCount((XmlNode)_nodes[4]));
            Assert.IsTrue(3 == XmlUtils.ChildrenNodeCount((XmlNode)_nodes[7]));
            // Entry 8 has five child nodes, one of them a comment; the result 4 shows that only
            // elements are counted.
            Assert.IsTrue(4 == XmlUtils.ChildrenNodeCount((XmlNode)_nodes[8]));
            // In entry 9, node1, node2 and node3 are counted; the comment and all nested nodes are
            // not.
            Assert.IsTrue(3 == XmlUtils.ChildrenNodeCount((XmlNode)_nodes[9]));
		}

		[Test]
		public void ChildrenNodeWithNameCount_Test()
		{
            Assert.IsTrue(0 == XmlUtils.ChildrenNodeWithNameCount((XmlNode)_nodes[0], "nodex"));
            Assert.IsTrue(0 == XmlUtils.ChildrenNodeWithNameCount((XmlNode)_nodes[2], "nodex"));
            Assert.IsTrue(1 == XmlUtils.ChildrenNodeWithNameCount((XmlNode)_nodes[3], "node1"));
            Assert.IsTrue(1 == XmlUtils.ChildrenNodeWithNameCount((XmlNode)_nodes[4], "node1"));
            Assert.IsTrue(0 == XmlUtils.ChildrenNodeWithNameCount((XmlNode)_nodes[4], "nodex"));
            // In entry 6, node2 is only an attribute name, so 0 shows that attributes are not
            // counted as children.
            Assert.IsTrue(0 == XmlUtils.ChildrenNodeWithNameCount((XmlNode)_nodes[6], "node2"));
			Assert.IsTrue(1 == XmlUtils.ChildrenNodeWithNameCount((XmlNode)_nodes[7], "node3"));
			// The two node3 siblings in entry 8 are both counted.
			Assert.IsTrue(2 == XmlUtils.ChildrenNodeWithNameCount((XmlNode)_nodes[8], "node3"));

            XmlNode node = ((XmlNode)_nodes[9]).SelectSingleNode("node1");
            Assert.IsTrue(1 == XmlUtils.ChildrenNodeWithNameCount(node, "subnode3"));
		}

		[Test]
		public void AttributeStringGet_Test()
		{
			// MoveNext is needed before Current points at the selected node1, which is the node
			// the helper reads from.
			XPathNodeIterator iterator = ((XmlNode)_nodes[5]).CreateNavigator().Select("node1");
			iterator.MoveNext();
			Assert.AreEqual("node1", XmlUtils.AttributeStringGet(iterator, "node1", "none"));
			// A missing attribute returns the supplied default.
			Assert.AreEqual("none", XmlUtils.AttributeStringGet(iterator, "owner", "none"));
		}

		[Test]
		public void AttributeValueSet_Test()
		{
			XmlDocument document = new XmlDocument();
			document.LoadXml(@"<root><node1 node1=""node1"">text</node1></root>");
			XPathNodeIterator iterator = document.CreateNavigator().Select("root/node1");
			iterator.MoveNext();
			// An existing attribute is overwritten, and the new ones are appended in call order.
			XmlUtils.AttributeValueSet(iterator, "node1", "changed");
			XmlUtils.AttributeValueSet(iterator, "owner", "anna");
			// The integer 5 is written as the text "5".
			XmlUtils.AttributeValueSet(iterator, "count", 5);
			// After the attributes are set, the iterator still points at the element, not at an
			// attribute.
			Assert.AreEqual("node1", iterator.Current.Name);
			// InnerXml of the root shows the final node1 with its attributes in order and its text
			// unchanged.
			Assert.AreEqual(@"<node1 node1=""changed"" owner=""anna"" count=""5"">text</node1>", document.DocumentElement.InnerXml);
		}
	}
}
