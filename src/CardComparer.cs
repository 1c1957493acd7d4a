/*
 * Orders cards ascending by Index, for any sort that takes an IComparer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Code.Model.Cards;
using UnityEngine;

public class CardComparer : IComparer<Card>
{
      public int Compare(Card x, Card y)
    {
        return x.Index.CompareTo(y.Index);
    }
}
