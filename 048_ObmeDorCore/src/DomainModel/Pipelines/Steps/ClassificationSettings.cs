/*
 * Holds the output column for a classification transform and an ordered, editable list of its
 * rules, which is changed only through the methods below.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.Relational;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using Pelvazo.Utilities;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    public class ClassificationSettings : IWarehouseTransformSettings
    {
        public ClassificationSettings(ClassificationColumnSettings classificationColumn, IEnumerable< ClassificationRule> rules)
        {
            // ToList copies the incoming sequence, so later changes to that sequence do not reach
            // this list.
            _rules = rules.ToList();
            ClassificationColumn = classificationColumn;
        }

        public ClassificationColumnSettings ClassificationColumn { get; set; }

        public IEnumerable<ClassificationRule> Rules => _rules;

        public void AddRule(ClassificationRule rule)
        {
            _rules.Add(rule);
        }

        public void InsertRule(ClassificationRule rule, int index)
        {
            // List.Insert accepts an index from 0 up to the current count; an index equal to the
            // count appends.
            _rules.Insert(index, rule);
        }

        public void UpdateRule(ClassificationRule rule)
        {
            // The selector keeps every rule except those whose Id equals rule.Id, which it swaps
            // for the given rule.
            _rules.Replace(r => r.Id == rule.Id ? rule : r);
        }

        public void RemoveRule(Guid ruleId)
        {
            _rules.FirstOrDefault(r => r.Id == ruleId).Safe(r => _rules.Remove(r));
        }

        public void ClearRules()
        {
            _rules.Clear();
        }
        
        private readonly List< ClassificationRule> _rules;
    }
}
