/*
 * Plain data shapes for describing scraping: selectors for articles, title, author and content,
 * and rules that filter crawled URLs by domain prefix.
 */
using System;

namespace ZaldaRo.Word.Config
{
    public enum SelectorType
    {
        id, css, tag, xpath, attribute
    }
    public class Selector
    {
        public string Type { get; set; }
        public string Names { get; set; }
        public int NthChild { get; set; }   
        public string XPath { get; set; }
        public KeyValue Attribute { get; set; }
    }
    public class KeyValue
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }

    public class ExtractOption
    {
        public Selector Articles { get; set; }
        public Selector Title { get; set; }
        public Selector Author { get; set; }
        public Selector Content { get; set; }

    }
    public class ScanRule
    {
        public string DomainStartPrefix {get; set; }
        /// <summary>
        /// A new rule does not allow by default and compares with "=".
        /// </summary>
        public bool Allowed { get; set; } = false;
        public string CompareOperator { get; set; } = "=";
    }
}
