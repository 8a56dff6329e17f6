#!/bin/sh
# Stand-in for a controller's command line: prints the access points of aps.txt beside this
# script as sta-summary blocks; any other command is refused.
if [ "$SSH_ORIGINAL_COMMAND" != "diag wireless-controller wlac -d sta-summary" ]; then
    echo "command refused: $SSH_ORIGINAL_COMMAND" >&2
    exit 1
fi
awk '!/^#/ && NF >= 5 {
    print "wtp_id: " $1; print "name: " $2
    print "radio_n:1"; print "stat_n:0: " $5; print "chan_n:0: " $3; print "txpw_n:0: " $4
    if (NF >= 8) { print "radio_n:2"; print "stat_n:0: " $8; print "chan_n:0: " $6; print "txpw_n:0: " $7 }
    print "###END###"
}' "$(dirname "$0")/aps.txt"
